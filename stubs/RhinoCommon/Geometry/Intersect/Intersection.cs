// Stand-in for RhinoCommon's Rhino.Geometry.Intersect.Intersection: analytic intersections.
namespace Rhino.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>Where the infinite line through line meets the plane, as a parameter on line; false when parallel.</summary>
        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            double denominator = line.Direction * plane.ZAxis;
            lineParameter = denominator == 0 ? RhinoMath.UnsetValue : ((plane.Origin - line.From) * plane.ZAxis) / denominator;
            return denominator != 0;
        }
    }
}
