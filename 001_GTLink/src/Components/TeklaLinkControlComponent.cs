/*
 * Abstract component with no inputs, outputs or solving of its own; it supplies a custom attribute
 * class for drawing and a trimmed context menu. The menu holds only the name editor, the Tekla
 * menu items from GrasshopperUIModifier, a separator and the help item, because AppendMenuItems
 * builds it without calling the base.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;

namespace GTLink.Components
{
    public abstract class TeklaLinkControlComponent : TeklaComponentBase
    {
        public TeklaLinkControlComponent() : base(ParamInfos.TeklaLinkControl)
        {

        }

        public override void CreateAttributes()
        {
            this.m_attributes = new TeklaLinkControlComponentAttributes(this);
        }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Hooks the key handler onto each menu as it is built, so pressing Delete closes this
            // menu.
            menu.PreviewKeyDown += new PreviewKeyDownEventHandler(Menu_PreviewKeyDown);

            Menu_AppendObjectNameEx(menu);

            menu.Items.AddRange(GrasshopperUIModifier.GetTeklaMenuItems());
            GH_DocumentObject.Menu_AppendSeparator(menu);

            Menu_AppendObjectHelp(menu);

            // Returning true tells Grasshopper that the menu items were supplied here.
            return true;
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
        }

        private void Menu_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Prevent default handling of Delete key which can delete canvas objects
            if (e.KeyCode == Keys.Delete)
            {
                var handler = sender as ToolStripDropDown;
                handler.Close();
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA) { }

        /// <summary>
        /// A new 24 by 24 bitmap is created from the icon resource each time the property is read.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => new System.Drawing.Icon(Properties.Resources.TeklaStructuresIcon, new Size(24, 24)).ToBitmap();
    }
}
