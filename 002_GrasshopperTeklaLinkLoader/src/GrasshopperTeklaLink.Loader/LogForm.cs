using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrasshopperTeklaLink.Loader
{
    /// <summary>The loader's log window: every step of the loading, one message a line.</summary>
    public class LogForm : Form
    {
        private readonly TextBox _log;

        public LogForm()
        {
            Text = "Grasshopper-Tekla Link Loader log";
            Size = new Size(700, 400);
            _log = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9f),
            };
            Controls.Add(_log);
        }

        public string LogText => _log.Text;

        public void AddMessage(string message)
        {
            _log.AppendText(message + Environment.NewLine);
        }
    }
}
