// Stand-in for Tekla Structures' RebarLegFace: a face, given by its contour, that a rebar set's bars lie in.
namespace Tekla.Structures.Model
{
    public class RebarLegFace
    {
        public Contour Contour { get; set; } = new Contour();
        public double AdditonalOffset { get; set; }
        public int LayerOrderNumber { get; set; }
        public bool Reversed { get; set; }
    }
}
