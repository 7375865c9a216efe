using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace GTLink.Catalog
{
    /// <summary>
    /// Catalog picker dialog: a filterable list of the catalog's items, read each time the dialog opens, with OK and Cancel.
    /// A double-click on an item picks it; with no item selected, OK takes the filter text as typed.
    /// </summary>
    public abstract class CatalogFormBase : ApplicationFormBase
    {
        /// <summary>
        /// Pairs a catalog item with its display text. ToString supplies the text the ListBox
        /// shows.
        /// </summary>
        private class Entry
        {
            public object Item;
            public string Text;
            public override string ToString() => Text;
        }

        private readonly TextBox _filter = new TextBox { Dock = DockStyle.Top };
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private List<Entry> _entries = new List<Entry>();

        protected CatalogFormBase(string title, bool multiSelect = false)
        {
            Text = title;
            ClientSize = new Size(320, 420);
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            _list.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
            // A double-click closes with OK only when an item is selected, so Accept then gets at
            // least one item.
            _list.DoubleClick += (s, e) => { if (_list.SelectedItem != null) DialogResult = DialogResult.OK; };
            _filter.TextChanged += (s, e) => Fill();

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // Cancel is added first because the right-to-left flow puts the first control at the
            // right, leaving OK to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // The Fill list is added first so it is docked last and takes only the space left by
            // the top filter and the bottom buttons.
            Controls.Add(_list);
            Controls.Add(_filter);
            Controls.Add(buttons);
        }

        /// <summary>The items of the catalog.</summary>
        protected abstract IEnumerable<object> LoadItems();

        protected virtual string Describe(object item) => item.ToString();

        /// <summary>Whether the item is the current value (it is selected when the dialog opens).</summary>
        protected abstract bool IsSelected(object item);

        /// <summary>Takes the items picked, or the typed text when none is.</summary>
        protected abstract void Accept(IList<object> items, string text);

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) return;
            // Items are read again each time the form is shown, so a reused form lists the current
            // catalog.
            _entries = LoadItems().Select(i => new Entry { Item = i, Text = Describe(i) }).ToList();
            // Clearing the filter raises TextChanged only when it held text, so Fill is also
            // called directly.
            _filter.Text = "";
            Fill();
        }

        private void Fill()
        {
            _list.BeginUpdate();
            _list.Items.Clear();
            // The match is a case-insensitive substring match, and an empty filter matches every
            // entry.
            foreach (var entry in _entries.Where(en => en.Text.IndexOf(_filter.Text, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                int index = _list.Items.Add(entry);
                // The current value is preselected. In single-selection mode the last matching
                // entry wins.
                if (IsSelected(entry.Item)) _list.SetSelected(index, true);
            }
            _list.EndUpdate();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Accept runs only on OK, and the filter text is trimmed first. Cancel or the close
            // box leave the selection unchanged.
            if (DialogResult == DialogResult.OK)
                Accept(_list.SelectedItems.Cast<Entry>().Select(en => en.Item).ToList(), _filter.Text.Trim());
            base.OnFormClosing(e);
        }
    }
}
