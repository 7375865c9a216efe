// Stand-in for Grasshopper's GH_Component: a component with input and output parameters, solved iteration by iteration.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component : GH_ActiveObject, IGH_Component, IGH_PreviewObject
    {
        private bool m_hidden;

        /// <summary>Makes the component and registers its parameters.</summary>
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            // The project's components reach their attributes while registering their params
            CreateAttributes();
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        public string Message { get; set; }

        public bool Hidden
        {
            get => m_hidden;
            set
            {
                if (m_hidden == value)
                    return;
                m_hidden = value;
                OnObjectChanged(GH_ObjectEventType.Hidden);
            }
        }

        /// <summary>
        /// Preview here is fixed as off, with an empty box and nothing drawn. Grasshopper's
        /// GH_Component instead derives these from its output parameters' preview geometry.
        /// </summary>
        public virtual bool IsPreviewCapable => false;
        public virtual BoundingBox ClippingBox => default(BoundingBox);
        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) { }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }

        /// <summary>Collects the inputs and runs SolveInstance once per iteration, inputs matched longest-list.
        /// Does not solve when a required input has no data.</summary>
        public override void ComputeData()
        {
            foreach (var input in Params.Input)
                input.CollectData();
            foreach (var output in Params.Output)
                output.ClearData();
            var empty = Params.Input.Where(p => !p.Optional && p.VolatileDataCount == 0).ToList();
            foreach (var input in empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {input.NickName} failed to collect data");
            if (empty.Count > 0)
                return;
            var access = new GH_IterationAccess(this);
            BeforeSolveInstance();
            while (access.Next())
            {
                try
                {
                    SolveInstance(access);
                }
                catch (Exception e)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message);
                }
            }
            AfterSolveInstance();
            foreach (var output in Params.Output.OfType<IGH_ParamKernel>())
                output.RemapVolatile();
        }

        public override void ClearData()
        {
            base.ClearData();
            foreach (var param in Params)
                param.ClearData();
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (var recipient in Params.Output.SelectMany(p => p.Recipients).ToList())
                recipient.ExpireSolution(false);
        }

        public override void CreateAttributes()
        {
            m_attributes = new GH_ComponentAttributes(this);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);

        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        /// <summary>Icons are not drawn here.</summary>
        public void SetIconOverride(Bitmap icon) { }

        public void DestroyIconCache() { }

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            for (int i = 0; i < Params.Input.Count; i++)
                Params.Input[i].Write(writer.CreateChunk("param_input", i));
            for (int i = 0; i < Params.Output.Count; i++)
                Params.Output[i].Write(writer.CreateChunk("param_output", i));
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            for (int i = 0; i < Params.Input.Count; i++)
                if (reader.FindChunk("param_input", i) is GH_IReader chunk)
                    Params.Input[i].Read(chunk);
            for (int i = 0; i < Params.Output.Count; i++)
                if (reader.FindChunk("param_output", i) is GH_IReader chunk)
                    Params.Output[i].Read(chunk);
            return true;
        }
    }
}
