// Stand-in for RhinoCommon's Rhino.Runtime.CommonObject: the base of the geometry classes.
namespace Rhino.Runtime
{
    public abstract class CommonObject
    {
    }
}
