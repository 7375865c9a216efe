/*
 * Base for components that gather Tekla model objects and cache the last gathered tree so it can
 * be replayed. Subclasses supply GetObjects and can override ShouldCollectObjects. When collection
 * is skipped, the cached tree is re-emitted and downstream components are not expired. A manual
 * refresh from the context menu or a double-click sets a flag that forces one collection.
 * AfterSolveInstance copies the output into the cache and clears the flag. The attributes class
 * ties canvas selection to highlighting the cached objects in Tekla.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public abstract class ObjectCollectorBase : TeklaComponentBase
    {
        /// <summary>
        /// Snapshot of the output parameter's data from the most recent solve. It stays null until
        /// the first solve completes.
        /// </summary>
        private GH_Structure<GH_Goo<ModelObject>> _objects;
        private TeklaModelObjectParam _gatheredObjectsParam;

        public override void CreateAttributes()
        {
            m_attributes = new ObjectCollectorBaseAttributes(this);
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, ParamInfos.UpdateParameter.Name, UpdateParameterMenuItem_Clicked).ToolTipText = ParamInfos.UpdateParameter.Description;
        }

        private void UpdateParameterMenuItem_Clicked(object sender, EventArgs e)
        {
            RefreshModelObjects();
        }

        /// <summary>
        /// Set by RefreshModelObjects and cleared in AfterSolveInstance, so it forces collection
        /// for exactly one solve.
        /// </summary>
        private bool _manualRefreshTriggered = false;
        public ObjectCollectorBase(GH_InstanceDescription info) : base(info) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager){}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            _gatheredObjectsParam = new TeklaModelObjectParam(ParamInfos.TeklaModelObject, GH_ParamAccess.tree);
            pManager.AddParameter(_gatheredObjectsParam);
        }
        public void RefreshModelObjects()
        {
            _manualRefreshTriggered = true;
            ExpireSolution(true);
        }
        public void HighlightObjects()
        {
            // Before any solve _objects is null, so null is passed on, which is the same argument
            // UnHighlightObjects uses.
            var objects = _objects?.AllData(true).Select(o => ((GH_Goo<ModelObject>)o).Value);
            ModelInteractor.HighlightAsync(objects);
        }
        public void UnHighlightObjects()
        {
            ModelInteractor.HighlightAsync(null);
        }
        protected override void ExpireDownStreamObjects()
        {
            
            // When collection will be skipped, downstream components are not expired and keep the
            // data they already hold.
            if (_manualRefreshTriggered || ShouldCollectObjects())
            {
                base.ExpireDownStreamObjects();
            }
        }
        public override void ComputeData()
        {
            // The solve is skipped entirely whenever IsConnectedToTekla(true) returns false.
            if (!IsConnectedToTekla(true))
                return;
            base.ComputeData();
        }
        protected override void BeforeSolveInstance()
        {
            // Reset on every solve because the replay branch below sets this flag to true.
            _gatheredObjectsParam.DontSelectObjects = false;
            base.BeforeSolveInstance();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var iteration = DA.Iteration;
            var firstRun = iteration==0;
            if (_manualRefreshTriggered || ShouldCollectObjects())
            {

                var modelObjects = GetObjects(DA);
                DA.SetDataList(ParamInfos.TeklaModelObject.Name, modelObjects.Select(o => new TeklaModelObjectGoo(o)));
            }
            else if (firstRun && _objects!=null)
            {
                _gatheredObjectsParam.DontSelectObjects = true;
                DA.SetDataTree(this.Params.IndexOfOutputParam(ParamInfos.TeklaModelObject.Name), _objects);
            }
        }
        protected override void AfterSolveInstance()
        {
            _objects = ((GH_Structure<GH_Goo<ModelObject>>)_gatheredObjectsParam.VolatileData).ShallowDuplicate(); //This is only feasable if the ModelObjects are immutable!!
            // Cleared after the cache is taken, so the next automatic solve depends only on
            // ShouldCollectObjects.
            _manualRefreshTriggered = false;
            base.AfterSolveInstance();

        }
        /// <summary>
        /// Defaults to collecting on every solve. Subclasses return false to make the cached tree
        /// the normal output.
        /// </summary>
        protected virtual bool ShouldCollectObjects() => true;
        protected abstract IList<ModelObject> GetObjects(IGH_DataAccess DA);
    }

    public class ObjectCollectorBaseAttributes : GH_ComponentAttributes
    {
        public ObjectCollectorBaseAttributes(ObjectCollectorBase owner)
            : base(owner)
        {
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var owner = Owner as ObjectCollectorBase;
            owner.RefreshModelObjects();
            return GH_ObjectResponse.Release;
        }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                // Highlighting is triggered only when the selection state actually changes, not on
                // every assignment.
                if(value != Selected)
                {
                    var owner = Owner as ObjectCollectorBase;
                    if (value)
                        owner.HighlightObjects();
                    else
                        owner.UnHighlightObjects();
                }
                base.Selected = value;

            }
        }
    }
}
