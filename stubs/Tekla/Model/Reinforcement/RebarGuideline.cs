// Stand-in for Tekla Structures' RebarGuideline: the line along which a rebar set's bars are spaced.
namespace Tekla.Structures.Model
{
    public class RebarGuideline
    {
        public Contour Curve { get; set; } = new Contour();
        public RebarSpacing Spacing { get; set; } = new RebarSpacing();
        public int ChamferType { get; set; }
        public bool FollowEdges { get; set; }
    }
}
