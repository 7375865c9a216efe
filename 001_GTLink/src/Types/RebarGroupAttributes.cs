/*
 * Wraps Tekla RebarGroupAttributes for Grasshopper. RebarGroupAttributesGoo carries one value
 * along wires, and RebarGroupAttributesParam is the canvas param holding such goos. Incoming data
 * are converted through CastFrom on the goo that InstantiateT creates. A raw RebarGroupAttributes
 * is taken as it is, and any other input is left to the base cast. The param also adds a
 * DoubleClickParamHelper menu item and exposes a settable default source type.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Plugin;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;
using System;
using System.Drawing;
using System.Windows.Forms;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    public class RebarGroupAttributesGoo : GH_Goo<RebarGroupAttributes>
    {
        public RebarGroupAttributesGoo() : base() { }
        public RebarGroupAttributesGoo(RebarGroupAttributes attr) : base(attr) { }

        /// <summary>
        /// Valid even when Value is null; ToString shows that case as "No value".
        /// </summary>
        public override bool IsValid { get { return true; } }

        public override bool CastFrom(object source)
        {
            if (source is RebarGroupAttributes)
            {
                Value = source as RebarGroupAttributes;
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
            get { return "Tekla rebar group attributes"; }
        }

        public override string TypeName
        {
            get { return typeof(RebarGroupAttributes).ToShortString(); }
        }
    }

    public class RebarGroupAttributesParam : GH_Param<GH_Goo<RebarGroupAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType { get; set; }

        /// <summary>
        /// Starts as RebarGroupAttributesComponent and is settable; the param hands itself to
        /// DoubleClickParamHelper as an IDoubleClickParam.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(RebarGroupAttributesComponent);

        public RebarGroupAttributesParam(IGH_InstanceDescription tag) : base(tag) { }

        public RebarGroupAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// Grasshopper creates the target of each conversion here, so returning this goo makes its
        /// CastFrom the one that handles incoming data.
        /// </summary>
        protected override GH_Goo<RebarGroupAttributes> InstantiateT() => new RebarGroupAttributesGoo();

        public override Guid ComponentGuid
        {
            get { return new Guid("{698aeca3-902d-4132-8926-679206b74467}"); }
        }

        protected override Bitmap Icon
        {
            get { return Resources.IconRebarGroup; }
        }
    }
}
