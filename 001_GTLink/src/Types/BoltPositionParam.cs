/*
 * Grasshopper parameter for bolt positions, whose items are made as BoltPositionGoo.
 * BoltPositionComponent is its default source, and a DoubleClickParamHelper menu item lets users
 * insert it.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;

namespace GTLink.Types
{
    public class BoltPositionParam : GH_Param<GH_Goo<BoltPosition>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(BoltPositionComponent);
        public Type DefaultRecipientType { get; set; }

        /// <summary>A list input: the create component matches the attributes to the groups by index.</summary>
        public BoltPositionParam(IGH_InstanceDescription tag) : base(tag, GH_ParamAccess.list) { }

        /// <summary>
        /// Overload for a chosen access mode instead of list.
        /// </summary>
        public BoltPositionParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// Incoming values are cast through BoltPositionGoo.CastFrom.
        /// </summary>
        protected override GH_Goo<BoltPosition> InstantiateT() => new BoltPositionGoo();

        /// <summary>
        /// Saved definitions refer to this Guid, so it stays fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a17a5920-b8b6-4ebd-9588-e1dc8980c3a8");

        protected override System.Drawing.Bitmap Icon => Resources.BoltPositionGray;
    }
}
