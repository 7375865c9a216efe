// Stand-in for Tekla Structures' Chamfer: the chamfer at a contour point.
namespace Tekla.Structures.Model
{
    public class Chamfer
    {
        public enum ChamferTypeEnum
        {
            CHAMFER_NONE,
            CHAMFER_LINE,
            CHAMFER_ROUNDING,
            CHAMFER_ARC,
            CHAMFER_ARC_POINT
        }

        public Chamfer()
        {
        }

        public Chamfer(double x, double y, ChamferTypeEnum type)
        {
            X = x;
            Y = y;
            Type = type;
        }

        public ChamferTypeEnum Type { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double DZ1 { get; set; }
        public double DZ2 { get; set; }
    }
}
