// Stand-in for Grasshopper's GH_DocumentObject: the base of everything on the canvas; also the menu helpers.
using System;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        private Guid m_instanceGuid = Guid.NewGuid();
        internal GH_Document m_document;

        protected GH_DocumentObject(IGH_InstanceDescription tag)
            : base(tag.Name, tag.NickName, tag.Description, tag.Category, tag.SubCategory) { }

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public abstract Guid ComponentGuid { get; }
        public Guid InstanceGuid => m_instanceGuid;
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;

        /// <summary>The canvas attributes, made on first use.</summary>
        public IGH_Attributes Attributes
        {
            get
            {
                if (m_attributes == null)
                {
                    CreateAttributes();
                    m_attributes?.PerformLayout();
                }
                return m_attributes;
            }
            set => m_attributes = value;
        }

        public abstract void CreateAttributes();

        public event GH_ObjectChangedEventHandler ObjectChanged;

        public void OnObjectChanged(GH_ObjectEventType type) => ObjectChanged?.Invoke(this, new GH_ObjectChangedEventArgs(type));
        public void OnObjectChanged(string customEvent) => ObjectChanged?.Invoke(this, new GH_ObjectChangedEventArgs(GH_ObjectEventType.Custom, customEvent));

        public virtual GH_Document OnPingDocument() => m_document;

        public virtual void ExpireSolution(bool recompute)
        {
            if (recompute)
                OnPingDocument()?.NewSolution(false);
        }

        public virtual void AddedToDocument(GH_Document document) { }
        public virtual void RemovedFromDocument(GH_Document document) { }

        /// <summary>Undo is not kept here.</summary>
        public Guid RecordUndoEvent(string undoName) => Guid.Empty;

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetGuid("InstanceGuid", m_instanceGuid);
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            reader.TryGetGuid("InstanceGuid", ref m_instanceGuid);
            string text = null;
            if (reader.TryGetString("Name", ref text))
                Name = text;
            if (reader.TryGetString("NickName", ref text))
                NickName = text;
            return true;
        }

        #region Menu
        public virtual bool AppendMenuItems(ToolStripDropDown menu)
        {
            AppendAdditionalMenuItems(menu);
            return true;
        }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text) =>
            Menu_AppendItem(menu, text, null, null, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click) =>
            Menu_AppendItem(menu, text, click, null, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled) =>
            Menu_AppendItem(menu, text, click, null, enabled, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled, bool @checked) =>
            Menu_AppendItem(menu, text, click, null, enabled, @checked);

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, Image icon) =>
            Menu_AppendItem(menu, text, click, icon, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text, icon) { Enabled = enabled, Checked = @checked };
            if (click != null)
                item.Click += click;
            menu.Items.Add(item);
            return item;
        }

        public static ToolStripSeparator Menu_AppendSeparator(ToolStripDropDown menu)
        {
            var separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            return separator;
        }

        public static ToolStripControlHost Menu_AppendCustomItem(ToolStripDropDown menu, Control item)
        {
            var host = new ToolStripControlHost(item);
            menu.Items.Add(host);
            return host;
        }

        /// <summary>A text box holding the nickname; editing it renames the object.</summary>
        protected void Menu_AppendObjectNameEx(ToolStripDropDown menu)
        {
            var box = new ToolStripTextBox { Text = NickName };
            box.TextChanged += (s, e) => NickName = box.Text;
            menu.Items.Add(box);
        }

        /// <summary>
        /// In this stub, Help is a disabled item with no click handler, whereas Grasshopper's
        /// version opens the object's help.
        /// </summary>
        protected void Menu_AppendObjectHelp(ToolStripDropDown menu) => Menu_AppendItem(menu, "Help...", null, false);
        #endregion
    }
}
