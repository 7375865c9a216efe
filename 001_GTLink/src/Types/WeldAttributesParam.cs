/*
 * Defines the weld attribute values a Grasshopper definition passes around, and the types that
 * carry them. WeldAttributes is a plain field holder that uses Tekla BaseWeld enums for type,
 * contour and finish. WeldAttributesGoo wraps one and takes only a WeldAttributes instance in
 * CastFrom, passing other input to the base cast. WeldAttributesParam creates that goo for
 * incoming data and adds a menu item for inserting its default source component.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// No field is checked here; sizes, angle, lengths and counts reach the consumer exactly as
    /// set.
    /// </summary>
    public class WeldAttributes
    {
        public string Prefix;
        public BaseWeld.WeldTypeEnum Type;
        public double Size;
        public double AdditionalSize;
        public double Angle;
        public BaseWeld.WeldContourEnum Contour;
        public BaseWeld.WeldFinishEnum Finish;
        public double RootFace;
        public double EffectiveThroat;
        public double RootOpening;
        public int IncrementAmount;
        public double Length;
        public double Pitch;
    }

    public class WeldAttributesParam : GH_Param<GH_Goo<WeldAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        public Type DefaultSourceType { get; set; } = typeof(WeldAttributesComponent);
        
        public WeldAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public WeldAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        /// <summary>
        /// Incoming wire data becomes WeldAttributesGoo, so its CastFrom sets what this param
        /// accepts.
        /// </summary>
        protected override GH_Goo<WeldAttributes> InstantiateT()
        {
            return new WeldAttributesGoo();
        }

        public override Guid ComponentGuid => new Guid("16b5a585-5f2a-42a2-81fb-725d1ea9acbf");

        protected override System.Drawing.Bitmap Icon => Resources.IconWeldAttributes;
    }

    public class WeldAttributesGoo : GH_Goo<WeldAttributes>
    {
        public WeldAttributesGoo()
        {
        }

        public WeldAttributesGoo(WeldAttributes attr) : base(attr)
        {
        }

        /// <summary>
        /// The copy holds the same WeldAttributes instance; it does not clone the fields.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new WeldAttributesGoo(Value);
        }

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is WeldAttributes)
            {
                Value = source as WeldAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Prints the short type name only, not the weld values.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }

        public override string TypeDescription => "Tekla weld attributes";

        public override string TypeName => typeof(WeldAttributes).ToShortString();
    }
}
