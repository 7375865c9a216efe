// Stand-in for Grasshopper's GH_Param<T>: a parameter, floating or on a component, with wires and volatile data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_ParamKernel where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        private readonly List<IGH_Param> m_sources = new List<IGH_Param>();
        private readonly List<IGH_Param> m_recipients = new List<IGH_Param>();
        private IGH_Component m_owner;
        private GH_ParameterSide m_side;

        protected GH_Param(IGH_InstanceDescription tag) : base(tag) { }

        protected GH_Param(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag)
        {
            Access = access;
        }

        protected GH_Param(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access)
            : base(name, nickname, description, category, subCategory)
        {
            Access = access;
        }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_DataMapping DataMapping { get; set; }
        public bool Reverse { get; set; }
        public bool Simplify { get; set; }
        public GH_ParamKind Kind => m_owner == null ? GH_ParamKind.floating : m_side == GH_ParameterSide.Input ? GH_ParamKind.input : GH_ParamKind.output;
        public Type Type => typeof(T);
        public virtual string TypeName => InstantiateT()?.TypeName ?? typeof(T).Name;

        public IList<IGH_Param> Sources => m_sources;
        public IList<IGH_Param> Recipients => m_recipients;
        public int SourceCount => m_sources.Count;
        public IGH_Structure VolatileData => m_data;
        public int VolatileDataCount => m_data.DataCount;

        public void AddSource(IGH_Param source)
        {
            if (source == null || source == this || m_sources.Contains(source))
                return;
            m_sources.Add(source);
            source.Recipients.Add(this);
            ExpireSolution(false);
        }

        public void RemoveSource(IGH_Param source)
        {
            if (!m_sources.Remove(source))
                return;
            source.Recipients.Remove(this);
            ExpireSolution(false);
        }

        public void RemoveAllSources()
        {
            foreach (var source in m_sources.ToList())
                RemoveSource(source);
        }

        /// <summary>An empty goo of this parameter's type, the start of every cast into it.</summary>
        protected virtual T InstantiateT() => GooConvert.Instantiate<T>();

        /// <summary>A cast this parameter prefers over the general ones; null when it has none.</summary>
        protected virtual T PreferredCast(object data) => null;

        /// <summary>Converts data to T as Grasshopper does; a failure is an error on this parameter.</summary>
        internal T Convert(object data)
        {
            if (data == null || data is T)
                return (T)data;
            T result = PreferredCast(data);
            if (result != null)
                return result;
            result = InstantiateT();
            if (data is IGooCastTo own && own.CastToRef(ref result))
                return result;
            result = InstantiateT();
            if (result != null && result.CastFrom(data))
                return result;
            result = null;
            if (GooConvert.TryCast(data, ref result))
                return result;
            string from = data is IGH_Goo goo ? goo.TypeName : data.GetType().Name;
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {from} to {TypeName}");
            return null;
        }

        public override void ClearData()
        {
            base.ClearData();
            m_data.Clear();
        }

        /// <summary>Takes the sources' data, converted to T, or the parameter's own data when it has no sources.</summary>
        public override void CollectData()
        {
            m_data.Clear();
            if (m_sources.Count == 0)
                CollectOwnData();
            foreach (var source in m_sources)
            {
                var tree = source.VolatileData;
                foreach (var path in tree.Paths)
                {
                    var branch = m_data.EnsurePath(path);
                    foreach (var item in tree.get_Branch(path))
                        branch.Add(Convert(item));
                }
            }
            Remap();
            OnVolatileDataCollected();
        }

        internal virtual void CollectOwnData() { }

        protected virtual void OnVolatileDataCollected() { }

        public override void ComputeData() => CollectData();

        /// <summary>A parameter on a component expires its component.</summary>
        public override void ExpireSolution(bool recompute)
        {
            if (m_owner != null)
                m_owner.ExpireSolution(recompute);
            else
                base.ExpireSolution(recompute);
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (var recipient in m_recipients.ToList())
                recipient.ExpireSolution(false);
        }

        public override GH_Document OnPingDocument() => m_owner?.OnPingDocument() ?? base.OnPingDocument();

        public override void CreateAttributes()
        {
            m_attributes = new GH_FloatingParamAttributes(this);
        }

        /// <summary>
        /// Saves only the access, the mapping and three flags, so no source ids or wires are
        /// written, unlike Grasshopper's parameters, which save their sources; Read likewise
        /// restores no wires.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            writer.SetInt32("Access", (int)Access);
            writer.SetInt32("Mapping", (int)DataMapping);
            writer.SetBoolean("Optional", Optional);
            writer.SetBoolean("Reverse", Reverse);
            writer.SetBoolean("Simplify", Simplify);
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            int number = 0;
            if (reader.TryGetInt32("Access", ref number))
                Access = (GH_ParamAccess)number;
            if (reader.TryGetInt32("Mapping", ref number))
                DataMapping = (GH_DataMapping)number;
            bool flag = false;
            if (reader.TryGetBoolean("Optional", ref flag))
                Optional = flag;
            if (reader.TryGetBoolean("Reverse", ref flag))
                Reverse = flag;
            if (reader.TryGetBoolean("Simplify", ref flag))
                Simplify = flag;
            return true;
        }

        IGH_Component IGH_ParamKernel.Owner => m_owner;

        void IGH_ParamKernel.SetOwner(IGH_Component owner, GH_ParameterSide side)
        {
            m_owner = owner;
            m_side = side;
        }

        void IGH_ParamKernel.AddVolatile(GH_Path path, object data) => m_data.Append(Convert(data), path);
        void IGH_ParamKernel.EnsureVolatilePath(GH_Path path) => m_data.EnsurePath(path);

        void IGH_ParamKernel.RemapVolatile() => Remap();

        /// <summary>Applies Reverse, Flatten/Graft and Simplify to the volatile data.</summary>
        private void Remap()
        {
            if (Reverse)
                foreach (var branch in m_data.Branches)
                    branch.Reverse();
            if (DataMapping == GH_DataMapping.Flatten)
                m_data.Flatten();
            else if (DataMapping == GH_DataMapping.Graft)
                m_data.Graft();
            if (Simplify)
                m_data.Simplify();
        }

        #region Menu
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendWireDisplay(menu);
            Menu_AppendDisconnectWires(menu);
            Menu_AppendReverseParameter(menu);
            Menu_AppendFlattenParameter(menu);
            Menu_AppendGraftParameter(menu);
            Menu_AppendSimplifyParameter(menu);
        }

        /// <summary>Wires are not drawn here.</summary>
        protected void Menu_AppendWireDisplay(ToolStripDropDown menu) => Menu_AppendItem(menu, "Wire Display", null, false);

        protected void Menu_AppendDisconnectWires(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Disconnect", (s, e) => { RemoveAllSources(); ExpireSolution(true); }, SourceCount > 0);

        protected void Menu_AppendReverseParameter(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Reverse", (s, e) => { Reverse = !Reverse; ExpireSolution(true); }, true, Reverse);

        protected void Menu_AppendFlattenParameter(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Flatten", (s, e) => ToggleMapping(GH_DataMapping.Flatten), true, DataMapping == GH_DataMapping.Flatten);

        protected void Menu_AppendGraftParameter(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Graft", (s, e) => ToggleMapping(GH_DataMapping.Graft), true, DataMapping == GH_DataMapping.Graft);

        /// <summary>Expressions are not evaluated here.</summary>
        protected void Menu_AppendExpression(ToolStripDropDown menu) => Menu_AppendItem(menu, "Expression", null, false);

        protected void Menu_AppendSimplifyParameter(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, "Simplify", (s, e) => { Simplify = !Simplify; ExpireSolution(true); }, true, Simplify);

        private void ToggleMapping(GH_DataMapping mapping)
        {
            DataMapping = DataMapping == mapping ? GH_DataMapping.None : mapping;
            ExpireSolution(true);
        }
        #endregion
    }
}
