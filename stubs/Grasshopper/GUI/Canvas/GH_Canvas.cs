// Stand-in for Grasshopper's GH_Canvas: the control showing a document (nothing is drawn here).
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
    public class GH_Canvas : UserControl
    {
        public GH_Canvas()
        {
            Viewport = new GH_Viewport(this);
        }

        public GH_Document Document { get; set; }
        public GH_Viewport Viewport { get; }
    }
}
