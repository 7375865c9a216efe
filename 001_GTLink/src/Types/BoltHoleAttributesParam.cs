/*
 * Grasshopper parameter for bolt hole settings, whose items are made as BoltHoleAttributesGoo. It
 * names BoltHoleAttributesComponent as its default source and adds a DoubleClickParamHelper menu
 * item for inserting it.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;

namespace GTLink.Types
{
    public class BoltHoleAttributesParam : GH_Param<GH_Goo<BoltHoleAttributes>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(BoltHoleAttributesComponent);
        public Type DefaultRecipientType { get; set; }

        /// <summary>A list input: the create component matches the attributes to the groups by index.</summary>
        public BoltHoleAttributesParam(IGH_InstanceDescription tag) : base(tag, GH_ParamAccess.list) { }

        /// <summary>
        /// Overload that sets an access mode other than list.
        /// </summary>
        public BoltHoleAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// Incoming values go through BoltHoleAttributesGoo.CastFrom.
        /// </summary>
        protected override GH_Goo<BoltHoleAttributes> InstantiateT() => new BoltHoleAttributesGoo();

        /// <summary>
        /// This Guid identifies the parameter in saved files and must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("699a2a98-95ed-4a06-bc68-be2b26dfb549");

        protected override System.Drawing.Bitmap Icon => Resources.BoltHolesAttributesGray;
    }
}
