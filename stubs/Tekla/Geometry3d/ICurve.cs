// Stand-in for Tekla Structures' ICurve: a curve with a start and an end, the pieces of a Polycurve.
namespace Tekla.Structures.Geometry3d
{
    public interface ICurve
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
    }
}
