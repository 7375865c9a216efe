/*
 * Grasshopper parameter for bolt group layouts, whose items are made as BoltGroupAttributesGoo.
 * Its default source is BoltGroupAttributesComponent, and the context menu adds a
 * DoubleClickParamHelper item for inserting that source.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;

namespace GTLink.Types
{
    public class BoltGroupAttributesParam : GH_Param<GH_Goo<BoltGroupAttributes>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(BoltGroupAttributesComponent);
        public Type DefaultRecipientType { get; set; }

        /// <summary>A list input: the create component matches the attributes to the groups by index.</summary>
        public BoltGroupAttributesParam(IGH_InstanceDescription tag) : base(tag, GH_ParamAccess.list) { }

        /// <summary>
        /// Overload for callers that need item or tree access.
        /// </summary>
        public BoltGroupAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// Values put into this parameter go through BoltGroupAttributesGoo.CastFrom.
        /// </summary>
        protected override GH_Goo<BoltGroupAttributes> InstantiateT() => new BoltGroupAttributesGoo();

        /// <summary>
        /// Saved definitions find the parameter by this Guid, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("10b62d2a-f33f-4570-a1b5-b4a85c9ed2c4");

        protected override System.Drawing.Bitmap Icon => Resources.BoltGroupAttributesGray;
    }
}
