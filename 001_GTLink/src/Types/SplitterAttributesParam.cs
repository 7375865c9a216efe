/*
 * Defines the Grasshopper parameter for SplitterAttributes data. Items are created as
 * SplitterAttributesGoo, and the context menu gets the standard entries plus the one
 * DoubleClickParamHelper appends.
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
    public class SplitterAttributesParam : GH_Param<GH_Goo<SplitterAttributes>>, IDoubleClickParam
    {
        /// <summary>
        /// No default recipient is assigned; only the source type has a default.
        /// </summary>
        public Type DefaultRecipientType { get; set; }
        public Type DefaultSourceType { get; set; } = typeof(SplitterAttributesComponent);

        public SplitterAttributesParam(IGH_InstanceDescription tag) : base(tag) { }
        public SplitterAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        /// <summary>
        /// Empty items the base parameter needs are SplitterAttributesGoo, whose CastFrom accepts
        /// SplitterAttributes objects.
        /// </summary>
        protected override GH_Goo<SplitterAttributes> InstantiateT()
        {
            return new SplitterAttributesGoo();
        }
        /// <summary>
        /// Saved definitions use this constant identifier to recognise the parameter, so it must
        /// remain unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4b5c9795-7629-415b-8fd6-622fd1a44af2");
        protected override Bitmap Icon => Resources.IconRebarSplitter;
    }
}
