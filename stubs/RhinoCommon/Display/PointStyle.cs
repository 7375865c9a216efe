// Stand-in for RhinoCommon's Rhino.Display.PointStyle: how a point is drawn.
namespace Rhino.Display
{
    /// <summary>
    /// RhinoCommon defines more styles than ActivePoint.
    /// </summary>
    public enum PointStyle
    {
        ActivePoint
    }
}
