/*
 * Wraps Tekla CoverAttributes for Grasshopper. CoverAttributesGoo carries one value along wires,
 * and CoverAttributesParam is the canvas param that holds those goos. The param creates empty
 * CoverAttributesGoo instances through InstantiateT, and incoming data reaches them through
 * CastFrom. CastFrom takes a raw CoverAttributes as it is and hands any other input to the base
 * cast. The param's context menu also gets an item from DoubleClickParamHelper, which receives the
 * param itself.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System;
using System.Drawing;
using Tekla.Structures.Model;
using GTLink.Properties;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GTLink.Components;

namespace GTLink.Types
{
    public class CoverAttributesGoo : GH_Goo<CoverAttributes>
    {
        public CoverAttributesGoo() : base() { }
        public CoverAttributesGoo(CoverAttributes attr) : base(attr) { }

        /// <summary>
        /// Every goo counts as valid, even one whose Value is null; ToString reports that case as
        /// "No value".
        /// </summary>
        public override bool IsValid { get { return true; } }

        public override bool CastFrom(object source)
        {
            if (source is CoverAttributes)
            {
                Value = source as CoverAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        public override string ToString()
        {
            if (Value == null)
                return "No value";
            return Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get { return "Tekla rebar cover thickness attributes"; }
        }

        public override string TypeName
        {
            get { return typeof(CoverAttributes).ToShortString(); }
        }
    }

    public class CoverAttributesParam : GH_Param<GH_Goo<CoverAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType { get; set; }

        /// <summary>
        /// Starts as CoverAttributesComponent; the param passes itself to DoubleClickParamHelper as
        /// an IDoubleClickParam, so this type goes along with it.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(CoverAttributesComponent);

        public CoverAttributesParam(IGH_InstanceDescription tag) : base(tag) { }

        public CoverAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<CoverAttributes> InstantiateT() => new CoverAttributesGoo();

        public override Guid ComponentGuid
        {
            // Grasshopper identifies the param type in saved files by this value, so changing the
            // literal stops existing definitions from finding it.
            get { return new Guid("{7d700685-fabe-4d2f-848d-5e71e5882488}"); }
        }

        protected override Bitmap Icon
        {
            get { return Resources.IconRebarCover; }
        }
    }
}
