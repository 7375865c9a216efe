/*
 * Builds a fixed-size dialog in code with an info label, a list of link versions, and OK and
 * Cancel buttons. The caller sets the text and the alternatives, shows the dialog and reads
 * SelectedVersion, which maps the list's selected row back to the LinkVersionInfo at the same
 * index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GrasshopperTeklaLink.Loader
{
    /// <summary>Asks the user which link version to load, when the running Tekla doesn't settle it.</summary>
    public class LinkVersionSelectorForm : Form
    {
        private readonly Label _info;
        private readonly ListBox _versions;
        private readonly Button _ok;
        /// <summary>
        /// Kept in the same order as the list box rows, so a row index is also an index here. It is
        /// replaced together with the rows.
        /// </summary>
        private List<LinkVersionInfo> _alternatives = new List<LinkVersionInfo>();

        public LinkVersionSelectorForm()
        {
            Text = "Grasshopper-Tekla Link version";
            ClientSize = new Size(420, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            _info = new Label { Location = new Point(12, 12), Size = new Size(396, 80) };
            _versions = new ListBox { Location = new Point(12, 96), Size = new Size(396, 116) };
            _ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(252, 222), Size = new Size(75, 26) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 222), Size = new Size(75, 26) };
            // Double-clicking a row accepts it the same way OK does.
            _versions.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };

            Controls.AddRange(new Control[] { _info, _versions, _ok, cancel });
            AcceptButton = _ok;
            CancelButton = cancel;
        }

        /// <summary>The version chosen with OK; null when the dialog was cancelled.</summary>
        public LinkVersionInfo SelectedVersion =>
            DialogResult == DialogResult.OK && _versions.SelectedIndex >= 0 ? _alternatives[_versions.SelectedIndex] : null;

        public void SetInfoText(string text)
        {
            _info.Text = text;
        }

        public void SetVersionAlternatives(IEnumerable<LinkVersionInfo> versions)
        {
            _alternatives = versions.ToList();
            _versions.Items.Clear();
            foreach (LinkVersionInfo version in _alternatives)
                _versions.Items.Add($"Grasshopper-Tekla Link {version.LinkVersionString} for Tekla Structures {version.TeklaVersionString}");
            // Preselecting the first row means OK without a click chooses that row. An empty list
            // leaves the index at -1, so SelectedVersion is null.
            if (_alternatives.Count > 0)
                _versions.SelectedIndex = 0;
        }
    }
}
