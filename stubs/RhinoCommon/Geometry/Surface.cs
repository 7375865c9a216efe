// Stand-in for RhinoCommon's Rhino.Geometry.Surface: a surface that can be turned into a brep.
namespace Rhino.Geometry
{
    public abstract class Surface : GeometryBase
    {
        public abstract Brep ToBrep();
    }
}
