using System.Collections.Generic;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The inputs shared by reinforcement solver inputs, see <see cref="ReinforcementSolverInput{T}"/>.
    /// </summary>
    public interface IReinforcementSolverInput : ISolverInput
    {
        /// <summary>The father parts of the reinforcements.</summary>
        IList<ModelObject> FatherObjects { get; set; }

        /// <summary>The rebar attributes per reinforcement; also carry phase and UDAs.</summary>
        IList<RebarAttributes> RebarAttributes { get; set; }

        /// <summary>The rebar attributes of new reinforcements that get none.</summary>
        RebarAttributes DefaultRebarAttributes { get; set; }

        /// <summary>The hook attributes per reinforcement.</summary>
        IList<HookAttributes> HookAttributes { get; set; }

        /// <summary>The cover attributes per reinforcement.</summary>
        IList<CoverAttributes> CoverAttributes { get; set; }
    }
}
