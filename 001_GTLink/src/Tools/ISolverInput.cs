using System;
using System.Collections.Generic;
using System.Threading;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Input of a <see cref="Solver"/>: builds, inserts and modifies the Tekla objects of one solver iteration.
    /// </summary>
    public interface ISolverInput
    {
        int Count { get; }

        IList<ModelObject> ModelObjects { get; set; }

        bool IsModifyComponent { get; }

        bool AlwaysRegenerate { get; }

        ModelObject NewModelObject();

        Type GetModelObjectType();

        List<ModelObject> BuildOutputObjects(IList<ModelObject> objects, int visibleCount);

        bool ModifyObjects(IList<ModelObject> modelObjects, Action<string> statusCallback, bool externalTrigger, string solverId, ref List<string> errorMessages, CancellationToken token = default);
    }
}
