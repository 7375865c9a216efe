// Stand-in for Grasshopper's GH_ObjectResponse: how an object answered a mouse event.
namespace Grasshopper.GUI.Canvas
{
    public enum GH_ObjectResponse
    {
        Ignore,
        Release,
        Handled
    }
}
