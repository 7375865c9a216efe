using System.Collections.Generic;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The inputs shared by weld solver inputs, see <see cref="BaseWeldSolverInput{T}"/>.
    /// </summary>
    public interface IBaseWeldSolverInput : ISolverInput
    {
        IList<ModelObject> MainPart { get; set; }

        IList<ModelObject> SecondaryPart { get; set; }

        IList<WeldCommonAttributes> CommonAttributes { get; set; }

        IList<WeldAttributes> AttributesAbove { get; set; }

        IList<WeldAttributes> AttributesBelow { get; set; }

        IList<WeldTailInformationAttributes> TailInformationAttributes { get; set; }
    }
}
