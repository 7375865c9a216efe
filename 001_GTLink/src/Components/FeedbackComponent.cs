/*
 * Grasshopper component that outputs the link's full version string and offers a feedback action
 * from its right-click menu. Each solve copies the optional boolean input into
 * FeedbackButtonEnabled, a public flag on the component, and the custom attributes created in
 * CreateAttributes are constructed around this component. The flag therefore only changes when the
 * component solves. Both the menu item and the public GiveFeedback method end in the same shared
 * feedback command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class FeedbackComponent : TeklaComponentBase
    {
        /// <summary>
        /// Starts false and stays false until the first solve, even though the input's default is
        /// true.
        /// </summary>
        public bool FeedbackButtonEnabled { get; private set; } = false;

        public FeedbackComponent() : base(ParamInfos.FeedbackComponent)
        {
        }

        public override void CreateAttributes()
        {
            // Replaces the default Grasshopper attributes with a custom class built around this
            // component.
            m_attributes = new FeedbackComponentAttributes(this);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            var item = GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.GiveFeedback.Name,
                GiveFeedbackMenuItem_Clicked, Properties.Resources.GiveFeedback);
            // Enabled regardless of the input flag, so the menu entry works even while
            // FeedbackButtonEnabled is false.
            item.Enabled = true;
            item.ToolTipText = ParamInfos.GiveFeedback.Description;
        }

        private void GiveFeedbackMenuItem_Clicked(Object sender, EventArgs e)
        {
            GiveFeedback();
        }

        public void GiveFeedback()
        {
            UserCommands.GiveFeedback();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new Param_DoubleClickBoolean(
                    ParamInfos.FeedbackComponentEnabled,
                    GH_ParamAccess.item,
                    true
                )
            );
            // Optional, so an unconnected input falls back to the default of true given above.
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.LinkVersion.Name, ParamInfos.LinkVersion.NickName,
                ParamInfos.LinkVersion.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Pre-set to true, so enabled keeps this value if GetData finds nothing. Data is
            // fetched by name, so the name must match the registered parameter.
            var enabled = true;
            DA.GetData(ParamInfos.FeedbackComponentEnabled.Name, ref enabled);
            this.FeedbackButtonEnabled = enabled;

            // The version is written on every solve, whatever the enabled flag holds.
            string version = GrasshopperTeklaLinkInfo.FullVersion;
            DA.SetData(ParamInfos.LinkVersion.Name, version);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.GiveFeedback; }
        }
    }
}
