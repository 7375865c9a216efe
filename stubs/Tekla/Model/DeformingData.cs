// Stand-in for Tekla Structures' DeformingData: a part's warping, cambering and shortening.
namespace Tekla.Structures.Model
{
    public class DeformingData
    {
        public double Angle { get; set; }
        public double Angle2 { get; set; }
        public double Cambering { get; set; }
        public double Shortening { get; set; }
    }
}
