using System.Collections.Generic;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The inputs shared by Tekla component solver inputs, see <see cref="BaseComponentSolverInput{T}"/>.
    /// </summary>
    public interface IBaseComponentSolverInput : ISolverInput
    {
        IList<ComponentItem> Items { get; set; }

        IList<string> AttributeFiles { get; set; }

        IList<Attributes> Attributes { get; set; }

        IList<List<Point>> PointGroups { get; set; }

        IList<ModelObject> MainObjects { get; set; }

        IList<List<ModelObject>> SecondaryObjectGroups { get; set; }

        IList<ComponentInput> ComponentInputs { get; set; }
    }
}
