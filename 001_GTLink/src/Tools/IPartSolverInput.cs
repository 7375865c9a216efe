using System.Collections.Generic;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The part inputs shared by all part solver inputs, see <see cref="PartSolverInput{T}"/>.
    /// </summary>
    public interface IPartSolverInput : ISolverInput
    {
        IList<PartAttributes> PartAttributes { get; set; }

        PartAttributes DefaultPartAttributes { get; set; }

        IList<Position> Positions { get; set; }

        IList<NumberingAttributes> NumberingAttributes { get; set; }

        IList<DeformingAttributes> DeformingAttributes { get; set; }

        IList<string> Profiles { get; set; }
    }
}
