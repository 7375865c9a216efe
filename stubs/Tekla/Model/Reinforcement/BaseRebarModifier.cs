// Stand-in for Tekla Structures' BaseRebarModifier: a modifier of a rebar set's bars, along a curve.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class BaseRebarModifier : ModelObject
    {
        public enum BarsAffectedEnum
        {
            ALL_BARS,
            EVERY_SECOND_BAR,
            EVERY_THIRD_BAR,
            EVERY_FOURTH_BAR,
            ALL = ALL_BARS // named by the link, not among Tekla's documented members
        }

        public RebarSet Father { get; set; }
        public Contour Curve { get; set; } = new Contour();
        public BarsAffectedEnum BarsAffected { get; set; }
        public int FirstAffectedBar { get; set; }
        public bool FollowEdges { get; set; }

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };

        internal override IEnumerable<Point> ExtentPoints() => Curve.ContourPoints.OfType<Point>();
    }
}
