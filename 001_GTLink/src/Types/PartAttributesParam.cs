/*
 * Grasshopper parameter that carries PartAttributes values wrapped as PartAttributesGoo. Through
 * IDoubleClickParam it names a default source and recipient component, and its context menu gains
 * an item that inserts the default source component.
 */
using System;
using System.Windows.Forms;
using GTLink.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;

namespace GTLink.Types
{
    public class PartAttributesParam : GH_Param<GH_Goo<PartAttributes>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(PartAttributesComponent);
        public Type DefaultRecipientType { get; set; } = typeof(ExpandPartAttributesComponent);

        public PartAttributesParam(IGH_InstanceDescription tag)
          : base(tag)
        { }

        public PartAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access)
          : base(tag, access)
        { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        
        protected override GH_Goo<PartAttributes> InstantiateT()
        {
            return new PartAttributesGoo();
        }

        /// <summary>
        /// Grasshopper identifies saved parameters by this GUID, so it must stay fixed for existing
        /// definitions to load.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("8223a6ba-57e4-43f2-8f1e-d1ad94847a36"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.IconAttributes; }
        }
    }
}
