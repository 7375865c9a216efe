/*
 * Carries Tekla property modifier attributes on Grasshopper wires. The param creates
 * PropertyModifierAttributesGoo for incoming data, so the goo's CastFrom decides what a wire may
 * carry. That CastFrom takes only a PropertyModifierAttributes instance and hands anything else to
 * the base GH_Goo cast. The param also adds a menu item for inserting its default source
 * component.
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
    public class PropertyModifierAttributesParam : GH_Param<GH_Goo<PropertyModifierAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        /// <summary>
        /// Component type this param reports as its default source; DoubleClickParamHelper receives
        /// the param when building the menu item.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(PropertyModifierAttributesComponent);
        
        public PropertyModifierAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public PropertyModifierAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        protected override GH_Goo<PropertyModifierAttributes> InstantiateT()
        {
            return new PropertyModifierAttributesGoo();
        }

        /// <summary>
        /// Stable identity stored in saved definitions; it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("00573c2d-f426-463d-beb4-77990d382c21");

        protected override System.Drawing.Bitmap Icon => Resources.IconPropertyModifier;
    }

    public class PropertyModifierAttributesGoo : GH_Goo<PropertyModifierAttributes>
    {
        public PropertyModifierAttributesGoo()
        {
        }

        public PropertyModifierAttributesGoo(PropertyModifierAttributes attr) : base(attr)
        {
        }

        /// <summary>
        /// Copies wrap the same attributes object, so edits through one are seen by the other.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new PropertyModifierAttributesGoo(Value);
        }

        /// <summary>
        /// Always valid, null value included.
        /// </summary>
        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is PropertyModifierAttributes)
            {
                Value = source as PropertyModifierAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Gives only the short type name, never the attribute values, so different modifiers look
        /// alike.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }

        public override string TypeDescription => "Tekla rebarset end detail cranking attributes";

        public override string TypeName => typeof(PropertyModifierAttributes).ToShortString();
    }
}
