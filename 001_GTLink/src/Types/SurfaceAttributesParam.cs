/*
 * Defines the Grasshopper parameter for LegSurfaceAttributes data. SurfaceAttributesGoo is the
 * item type it creates, and after the base context menu DoubleClickParamHelper appends its entry.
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
    public class SurfaceAttributesParam : GH_Param<GH_Goo<LegSurfaceAttributes>>, IDoubleClickParam
    {
        /// <summary>
        /// Never set here; only DefaultSourceType has a default.
        /// </summary>
        public Type DefaultRecipientType { get; set; }
        public Type DefaultSourceType { get; set; } = typeof(SurfaceAttributesComponent);

        public SurfaceAttributesParam(IGH_InstanceDescription tag) : base(tag) { }
        public SurfaceAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        /// <summary>
        /// Items built by the base parameter are SurfaceAttributesGoo, whose CastFrom accepts
        /// LegSurfaceAttributes objects.
        /// </summary>
        protected override GH_Goo<LegSurfaceAttributes> InstantiateT()
        {
            return new SurfaceAttributesGoo();
        }
        /// <summary>
        /// This identifier links saved definitions to the parameter type, so it must not be
        /// changed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e16fc487-c9ab-49fe-9494-b64f95a726d4");
        protected override Bitmap Icon => Resources.IconRebarSurface;
    }
}
