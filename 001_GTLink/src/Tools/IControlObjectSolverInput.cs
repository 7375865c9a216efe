using System.Collections.Generic;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The display inputs shared by control object solver inputs, see <see cref="ControlObjectSolverInput{T}"/>.
    /// </summary>
    public interface IControlObjectSolverInput : ISolverInput
    {
        List<ControlObjectColorEnum> Colors { get; set; }
        List<ControlObjectLineType> LineTypes { get; set; }
    }
}
