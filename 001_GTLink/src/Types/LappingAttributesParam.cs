/*
 * Defines the Grasshopper parameter that carries LappingAttributes data. New items are built as
 * LappingAttributesGoo, and DoubleClickParamHelper adds its entry after the standard context menu.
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
    public class LappingAttributesParam : GH_Param<GH_Goo<LappingAttributes>>, IDoubleClickParam
    {
        /// <summary>
        /// Stays null; only the default source type is set.
        /// </summary>
        public Type DefaultRecipientType { get; set; }
        public Type DefaultSourceType { get; set; } = typeof(LappingAttributesComponent);

        public LappingAttributesParam(IGH_InstanceDescription tag) : base(tag) { }
        public LappingAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        /// <summary>
        /// The base parameter uses this factory whenever it needs an empty item, so each item is a
        /// LappingAttributesGoo.
        /// </summary>
        protected override GH_Goo<LappingAttributes> InstantiateT()
        {
            return new LappingAttributesGoo();
        }
        /// <summary>
        /// Saved definitions match this parameter by this identifier, so it has to stay constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8deacdf2-b930-49a2-a3a4-f5d0e834bcad");
        protected override Bitmap Icon => Resources.IconRebarLapping;
    }
}
