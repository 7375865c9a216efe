// Stand-in for Grasshopper's GH_CanvasChannel: the layer of the canvas being drawn.
namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel
    {
        Objects
    }
}
