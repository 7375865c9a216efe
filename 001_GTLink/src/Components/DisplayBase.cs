/*
 * Base for Grasshopper components that show temporary graphics in Tekla. Each solve first cancels
 * any unfinished draw and erases the graphics recorded in _ids. Derived classes then collect
 * geometry in SolveInstance, and AfterSolveInstance calls their DrawInTekla override to draw it
 * and record the new ids. Without an external trigger the draw runs on a background task, and one
 * static semaphore serializes these draws across all instances. With an external trigger the draw
 * runs inline, and the ids are kept in a static dictionary keyed by plugin and component.
 * Double-clicking the component body or using the menu item re-solves it and so redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GTLink.Properties;
using GTLink.Tools;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public abstract class DisplayBaseComponent : TeklaComponentBase
    {
        #region External trigger variables

        /// <summary>
        /// Shared by all instances; keyed by plugin guid plus component guid, it holds a copy of
        /// the ids drawn during the last externally triggered solve.
        /// </summary>
        protected static Dictionary<string, List<int>> _IdStorage = new Dictionary<string, List<int>>();
        protected List<int> _ids = new List<int>();

        private string _thisIdStorageKey;
        public bool ExternalTrigger { get; set; }
        public string ExternalTriggerInstanceGuid { get; set; }
        public string TSPluginGuid
        {
            get => ExternalTriggerInstanceGuid;
            set
            {
                ExternalTriggerInstanceGuid = value;
                // The key pairs the trigger guid with this component, so each component under one
                // plugin keeps its own ids.
                _thisIdStorageKey = ExternalTriggerInstanceGuid + this.InstanceGuid.ToString();
                // Any non-blank guid switches the component to inline, externally triggered
                // drawing; a blank or null one switches it back.
                ExternalTrigger = !string.IsNullOrWhiteSpace(value);
            }
        }

        #endregion

        /// <summary>
        /// Static with a count of one, so at most one background draw runs at a time across all
        /// display components.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        protected GraphicsDrawer _drawer = new GraphicsDrawer();
        protected Task _drawerTask;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();//allows cancellation if component is re-solved while still drawing

        public DisplayBaseComponent(GH_InstanceDescription info) : base(info)
        {
        }
        
        public override void CreateAttributes()
        {
            m_attributes = new DisplayBaseComponentAttributes(this);
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            // Graphics drawn under an external trigger are not erased when the component is
            // deleted.
            if (!ExternalTrigger) _drawer.RemoveTemporaryGraphicsObjects(_ids);
            base.RemovedFromDocument(document);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var item = Menu_AppendItem(menu, ParamInfos.RedrawGraphics.Name, RedrawGraphicsMenuItem_Clicked, Resources.Menu_Refresh);
            item.ToolTipText = ParamInfos.RegenerateObjects.Description;
            base.AppendAdditionalComponentMenuItems(menu);
        }

        private void RedrawGraphicsMenuItem_Clicked(object sender, EventArgs e)
        {
            RedrawGraphics();
        }
        
        public void RedrawGraphics()
        {
            // Expiring the solution runs BeforeSolveInstance and AfterSolveInstance again, so old
            // graphics are erased and the current input is redrawn.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //in derived class
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            //in derived class
        }
        
        public override void ComputeData()
        {
            // Skips the whole solve, including erasing and redrawing, when
            // IsConnectedToTekla(true) returns false.
            if (!IsConnectedToTekla(true)) return;
            base.ComputeData();
        }
        
        protected override void BeforeSolveInstance()
        {
            // A draw still running from the previous solve is cancelled and awaited, so it cannot
            // add ids after they are cleared below.
            if (_drawerTask != null && !_drawerTask.IsCompleted)
            {
                _cancellationTokenSource.Cancel();
                _drawerTask.Wait();
            }

            // Externally triggered ids come from the shared store; a missing key yields a fresh
            // empty list, because TryGetValue sets _ids to null when it fails.
            if (ExternalTrigger && !_IdStorage.TryGetValue(_thisIdStorageKey, out _ids)) _ids = new List<int>();
            // Removing and then clearing leaves _ids empty for DrawInTekla to refill.
            if (_ids.Count > 0)
            {
                _drawer.RemoveTemporaryGraphicsObjects(_ids);
                _ids.Clear();
            }

            base.BeforeSolveInstance();
        }

        protected override void AfterSolveInstance()
        {
            // A fresh source is made for each solve, because the previous one may already be
            // cancelled.
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;
            bool tokenCanceled = false;

            if (ExternalTrigger)
            {
                DrawInTekla(token);
                // ToList stores a copy, so later changes to _ids do not alter the stored list.
                _IdStorage[_thisIdStorageKey] = _ids.ToList();
            }

            else
                _drawerTask = Task.Run(() =>
                {
                    try
                    {
                        // If cancellation arrives while waiting, the semaphore was never acquired,
                        // so the flag stops the finally block from releasing it; DrawInTekla still
                        // runs with the cancelled token, and the derived draw loops check that
                        // token to stop early.
                        try { _semaphore.Wait(token); }
                        catch (OperationCanceledException) { tokenCanceled = true; }
                        DrawInTekla(token);
                    }
                    finally
                    {
                        if (!tokenCanceled) _semaphore.Release();
                    }
                });

            base.AfterSolveInstance();
        }

        protected virtual void DrawInTekla(CancellationToken cancellationToken) { }
        
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Viewport preview is forwarded to the first input parameter when it supports preview.
            if (Params.Input[0] is IGH_PreviewObject)
                (Params.Input[0] as IGH_PreviewObject).DrawViewportWires(args);
        }

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (Params.Input[0] is IGH_PreviewObject)
                (Params.Input[0] as IGH_PreviewObject).DrawViewportMeshes(args);
        }
    }

    public class DisplayBaseComponentAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        public DisplayBaseComponentAttributes(DisplayBaseComponent owner) : base(owner)
        {
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only a double-click inside the content box redraws; anywhere else the event is left
            // to default handling.
            if (ContentBox.Contains(e.CanvasLocation))
            {
                (Owner as DisplayBaseComponent).RedrawGraphics();
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }
    }
}
