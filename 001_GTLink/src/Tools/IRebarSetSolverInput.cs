using System.Collections.Generic;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The inputs of a rebar set solver input, see <see cref="RebarSetSolverInput"/>.
    /// </summary>
    public interface IRebarSetSolverInput : ISolverInput
    {
        IList<Part> FatherParts { get; set; }
        IList<List<object>> LegObjectGroups { get; set; }
        IList<IList<Contour>> Guidelines { get; set; }
        IList<RebarAttributes> RebarAttributes { get; set; }
        RebarAttributes DefaultRebarAttributes { get; set; }
        IList<List<LegSurfaceAttributes>> LegSurfaceAttributes { get; set; }
        LegSurfaceAttributes DefaultLegSurfaceAttributes { get; set; }
        IList<List<GuidelineAttributes>> GuidelineAttributes { get; set; }
        GuidelineAttributes DefaultGuidelineAttributes { get; set; }
        IList<bool> CloseShape { get; set; }
    }
}
