/*
 * Grasshopper parameter for bolt attributes, whose items are made as BoltAttributesGoo, so its
 * CastFrom rules apply. As an IDoubleClickParam it names BoltAttributesComponent as its default
 * source. Its context menu gets a DoubleClickParamHelper item for inserting that source.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;

namespace GTLink.Types
{
    public class BoltAttributesParam : GH_Param<GH_Goo<BoltAttributes>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(BoltAttributesComponent);
        public Type DefaultRecipientType { get; set; }

        /// <summary>A list input: the create component matches the attributes to the groups by index.</summary>
        public BoltAttributesParam(IGH_InstanceDescription tag) : base(tag, GH_ParamAccess.list) { }

        /// <summary>
        /// Lets callers choose the access mode instead of the list default.
        /// </summary>
        public BoltAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<BoltAttributes> InstantiateT() => new BoltAttributesGoo();

        /// <summary>
        /// This Guid identifies the parameter in saved definitions, so changing it breaks files
        /// that contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b5afc1b9-7fba-449a-82e0-4b00b5cd8366");

        protected override System.Drawing.Bitmap Icon => Resources.BoltAttribute;
    }
}
