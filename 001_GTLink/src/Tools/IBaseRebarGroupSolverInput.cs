using System.Collections.Generic;
using GTLink.Types;
using Tekla.Structures.Geometry3d;
using static Tekla.Structures.Model.RebarGroup;

namespace GTLink.Tools
{
    /// <summary>
    /// The inputs shared by rebar group solver inputs, see <see cref="BaseRebarGroupSolverInput{T}"/>.
    /// </summary>
    public interface IBaseRebarGroupSolverInput : IReinforcementSolverInput
    {
        IList<Point> StartPoints { get; set; }

        IList<Point> EndPoints { get; set; }

        IList<RebarGroupAttributes> GroupAttributes { get; set; }

        RebarGroupAttributes DefaultGroupAttributes { get; set; }

        IList<RebarGroupStirrupTypeEnum> GroupStirrupTypeOverrides { get; set; }
    }
}
