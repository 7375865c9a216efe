// Stand-in for Grasshopper's GH_PersistentParam<T>: a parameter with its own (persistent) data, used when it has no sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public enum GH_GetterResult
    {
        success,
        cancel
    }

    public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        private readonly GH_Structure<T> m_persistent = new GH_Structure<T>();

        protected GH_PersistentParam(IGH_InstanceDescription tag) : base(tag) { }

        protected GH_PersistentParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        protected GH_PersistentParam(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory, GH_ParamAccess.item) { }

        public GH_Structure<T> PersistentData => m_persistent;
        public int PersistentDataCount => m_persistent.DataCount;

        /// <summary>Replaces the persistent data with the values given, lists unpacked, each cast to T.</summary>
        public void SetPersistentData(params object[] values)
        {
            m_persistent.Clear();
            foreach (object value in values ?? new object[] { null })
            {
                if (value is IEnumerable list && !(value is string) && !(value is IGH_Goo))
                    foreach (object item in list)
                        m_persistent.Append(Convert(item), new GH_Path(0));
                else if (value != null)
                    m_persistent.Append(Convert(value), new GH_Path(0));
            }
        }

        internal override void CollectOwnData()
        {
            foreach (var path in m_persistent.Paths)
                m_data.AppendRange(m_persistent.get_Branch(path), path);
        }

        /// <summary>
        /// These prompts return cancel by default in this stub, so Set one and Set Multiple change
        /// nothing unless a subclass overrides them; in Grasshopper both prompts are abstract.
        /// </summary>
        protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;

        #region Menu
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Set one " + TypeName, (s, e) => PromptSingular(), SourceCount == 0);
            Menu_AppendItem(menu, "Set Multiple " + TypeName + "s", (s, e) => PromptPlural(), SourceCount == 0);
            Menu_AppendSeparator(menu);
            Menu_AppendDestroyPersistent(menu);
            Menu_AppendInternaliseData(menu);
            Menu_AppendExtractParameter(menu);
        }

        private void PromptSingular()
        {
            T value = null;
            if (Prompt_Singular(ref value) != GH_GetterResult.success)
                return;
            m_persistent.Clear();
            if (value != null)
                m_persistent.Append(value, new GH_Path(0));
            ExpireSolution(true);
        }

        private void PromptPlural()
        {
            var values = new List<T>();
            if (Prompt_Plural(ref values) != GH_GetterResult.success)
                return;
            m_persistent.Clear();
            if (values != null)
                m_persistent.AppendRange(values, new GH_Path(0));
            ExpireSolution(true);
        }

        protected void Menu_AppendDestroyPersistent(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Clear values", (s, e) => { m_persistent.Clear(); ExpireSolution(true); }, PersistentDataCount > 0);

        /// <summary>Copies the data flowing in into the persistent data and drops the wires.</summary>
        protected void Menu_AppendInternaliseData(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Internalise data", (s, e) =>
            {
                var data = m_data.ShallowDuplicate();
                RemoveAllSources();
                m_persistent.Clear();
                foreach (var path in data.Paths)
                    m_persistent.AppendRange(data.get_Branch(path), path);
                ExpireSolution(true);
            }, SourceCount > 0);

        /// <summary>Extracting into a new floating parameter is canvas work; not done here.</summary>
        protected void Menu_AppendExtractParameter(ToolStripDropDown menu) => Menu_AppendItem(menu, "Extract parameter", null, false);
        #endregion

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            var data = writer.CreateChunk("PersistentData");
            data.SetInt32("Count", m_persistent.PathCount);
            for (int i = 0; i < m_persistent.PathCount; i++)
            {
                var branch = data.CreateChunk("Branch", i);
                branch.SetString("Path", string.Join(";", m_persistent.get_Path(i).Indices));
                var items = m_persistent.get_Branch(i);
                branch.SetInt32("Count", items.Count);
                for (int j = 0; j < items.Count; j++)
                {
                    var chunk = branch.CreateChunk("Item", j);
                    if (items[j] == null)
                        continue;
                    chunk.SetString("Type", items[j].GetType().AssemblyQualifiedName);
                    items[j].Write(chunk);
                }
            }
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            var data = reader.FindChunk("PersistentData");
            if (data == null)
                return true;
            m_persistent.Clear();
            for (int i = 0; i < data.GetInt32("Count"); i++)
            {
                var branch = data.FindChunk("Branch", i);
                var path = new GH_Path(branch.GetString("Path").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray());
                m_persistent.EnsurePath(path);
                for (int j = 0; j < branch.GetInt32("Count"); j++)
                {
                    var chunk = branch.FindChunk("Item", j);
                    string type = null;
                    T item = null;
                    if (chunk.TryGetString("Type", ref type))
                    {
                        item = (T)Activator.CreateInstance(System.Type.GetType(type, true), true);
                        item.Read(chunk);
                    }
                    m_persistent.Append(item, path);
                }
            }
            return true;
        }
    }
}
