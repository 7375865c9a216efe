/*
 * Defines the Grasshopper parameter that carries GuidelineAttributes data. Items are created as
 * GuidelineAttributesGoo, and after the standard entries the context menu is handed to
 * DoubleClickParamHelper.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using System;
using System.Drawing;
using System.Windows.Forms;
using GTLink.Properties;

namespace GTLink.Types
{
    public class GuidelineAttributesParam : GH_Param<GH_Goo<GuidelineAttributes>>, IDoubleClickParam
    {
        /// <summary>
        /// Left null; only DefaultSourceType gets a value here.
        /// </summary>
        public Type DefaultRecipientType { get; set; }
        public Type DefaultSourceType { get; set; } = typeof(GuidelineAttributesComponent);

        public GuidelineAttributesParam(IGH_InstanceDescription tag) : base(tag) { }
        public GuidelineAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        /// <summary>
        /// Items that the base parameter creates are GuidelineAttributesGoo, whose CastFrom accepts
        /// GuidelineAttributes objects.
        /// </summary>
        protected override GH_Goo<GuidelineAttributes> InstantiateT()
        {
            return new GuidelineAttributesGoo();
        }
        /// <summary>
        /// Fixed identifier that saved definitions use to find this parameter type, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("698aeca3-902d-4132-8926-679206b75567");
        protected override Bitmap Icon => Resources.IconGuideLine;
    }
}
