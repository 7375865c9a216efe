// Stand-in for Grasshopper's GH_CanvasMouseEvent: a mouse event on the canvas, with its canvas location.
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        // host: a left click at a canvas location (there is no real mouse here).
        public GH_CanvasMouseEvent(PointF canvasLocation)
        {
            CanvasLocation = canvasLocation;
        }

        public MouseButtons Button { get; } = MouseButtons.Left;
        public PointF CanvasLocation { get; }
    }
}
