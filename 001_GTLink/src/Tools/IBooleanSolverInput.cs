using System.Collections.Generic;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Input of a <see cref="BooleanSolverInput{T}"/>: the father objects of the booleans.
    /// </summary>
    public interface IBooleanSolverInput : ISolverInput
    {
        IList<ModelObject> FatherObjects { get; set; }
    }
}
