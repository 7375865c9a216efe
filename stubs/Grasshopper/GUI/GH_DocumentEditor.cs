// Stand-in for Grasshopper's GH_DocumentEditor: the main window, with its menu strip and the canvas.
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
    public class GH_DocumentEditor : Form
    {
        /// <summary>Made by the host on its UI thread; becomes Instances.DocumentEditor and has its handle at once.</summary>
        public GH_DocumentEditor()
        {
            Text = "Grasshopper";
            MainMenuStrip = new MenuStrip();
            GH_Canvas canvas = Instances.ActiveCanvas;
            canvas.Dock = DockStyle.Fill;
            Controls.Add(canvas);
            Controls.Add(MainMenuStrip);
            Instances.DocumentEditor = this;
            CreateHandle();
            _ = canvas.Handle; // the canvas has its window too, as in the shown editor
        }

        /// <summary>The text on the status bar (host: gh-host prints it when a menu command changes it).</summary>
        public string StatusBarText { get; private set; } = string.Empty;

        public void SetStatusBarEvent(GH_RuntimeMessage message) => StatusBarText = message?.Message ?? string.Empty;
    }
}
