/*
 * Base for control-object inputs that adds color and line type lists; T must be a ModelObject with
 * a parameterless constructor.
 */
using System.Collections.Generic;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal abstract class ControlObjectSolverInput<T> : SolverInput<T>, IControlObjectSolverInput
        where T : ModelObject, new()
    {
        public List<ControlObjectColorEnum> Colors { get; set; }
        public List<ControlObjectLineType> LineTypes { get; set; }
    }
}
