/*
 * Carries Tekla rebar set end detail attributes on Grasshopper wires. EndDetailAttributesGoo holds
 * the value and accepts only an EndDetailAttributes instance, leaving any other input to the base
 * GH_Goo cast. EndDetailAttributesParam creates that goo for incoming data and adds a menu item
 * for inserting its default source component.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;

namespace GTLink.Types
{
    public class EndDetailAttributesGoo : GH_Goo<EndDetailAttributes>
    {
        public EndDetailAttributesGoo() { }

        public EndDetailAttributesGoo(EndDetailAttributes attr) : base(attr)  { }

        /// <summary>
        /// The duplicate shares the same EndDetailAttributes instance rather than copying its
        /// fields.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new EndDetailAttributesGoo(Value);
        }

        /// <summary>
        /// Valid is reported even with no value set.
        /// </summary>
        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is EndDetailAttributes)
            {
                Value = source as EndDetailAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Prints only the short type name, so distinct end detail settings look identical in
        /// panels.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }

        public override string TypeDescription => "Tekla rebar set end detail attributes";

        public override string TypeName => typeof(EndDetailAttributes).ToShortString();
    }

    public class EndDetailAttributesParam : GH_Param<GH_Goo<EndDetailAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        public Type DefaultSourceType { get; set; } = typeof(EndDetailAttributesComponent);
        
        public EndDetailAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public EndDetailAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        /// <summary>
        /// Incoming wire data is converted through this goo's CastFrom, so it decides what the
        /// param accepts.
        /// </summary>
        protected override GH_Goo<EndDetailAttributes> InstantiateT()
        {
            return new EndDetailAttributesGoo();
        }

        /// <summary>
        /// Fixed identity kept in saved definitions; changing it breaks loading of existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b29dc49c-2e20-4b99-8ea8-570f9c9be89f");

        protected override System.Drawing.Bitmap Icon => Resources.IconEndDetail;
    }
}
