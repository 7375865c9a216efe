/*
 * Carries weld settings on Grasshopper wires: placement, preparation, position, shape, connection
 * and workshop flags, phase and UDAs. WeldCommonAttributesParam creates WeldCommonAttributesGoo
 * for incoming data. The goo accepts only a WeldCommonAttributes instance and hands any other
 * input to the base GH_Goo cast. The param also adds a menu item for inserting its default source
 * component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Xml.Serialization;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    public class WeldCommonAttributes
    {
        /// <summary>
        /// XmlSerializer skips Phase and UDAs, so an XML round trip brings them back as null.
        /// </summary>
        [XmlIgnore]
        public int? Phase;
        [XmlIgnore]
        public Attributes UDAs;
        public bool WeldAround;
        public bool WeldWorkshop;
        public Weld.WeldPositionEnum WeldPosition;
        public BaseWeld.WeldIntermittentTypeEnum WeldShape;
        public bool ConnectAsssemblies;
        public BaseWeld.WeldPlacementTypeEnum WeldPlacement;
        public BaseWeld.WeldPreparationTypeEnum WeldPreparation;
        
        public enum WeldConnectAsssembliesEnum
        {
            SECONDARY_PART,
            SUB_ASSEMBLY,
        }
        
    }
    
    public class WeldCommonAttributesParam : GH_Param<GH_Goo<WeldCommonAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        public Type DefaultSourceType { get; set; } = typeof(WeldCommonAttributesComponent);
        
        public WeldCommonAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public WeldCommonAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        protected override GH_Goo<WeldCommonAttributes> InstantiateT()
        {
            return new WeldCommonAttributesGoo();
        }

        /// <summary>
        /// Fixed GUID saved with definitions; changing it breaks loading of existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3a112f30-8fa1-45f0-ab7b-f3c2388a83b9");

        protected override System.Drawing.Bitmap Icon => Resources.IconWeldCommonAttributes; 

    }

    public class WeldCommonAttributesGoo : GH_Goo<WeldCommonAttributes>
    {
        public WeldCommonAttributesGoo()
        {
        }

        public WeldCommonAttributesGoo(WeldCommonAttributes attr) : base(attr)
        {
        }

        /// <summary>
        /// The duplicate shares the same WeldCommonAttributes object, so a change to UDAs or a flag
        /// through either goo is seen by both.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new WeldCommonAttributesGoo(Value);
        }

        /// <summary>
        /// Valid in every state, including a null value.
        /// </summary>
        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is WeldCommonAttributes)
            {
                Value = source as WeldCommonAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Shows the short type name only, so differing settings cannot be told apart in a panel.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }

        public override string TypeDescription  => "Tekla weld common attributes";

        public override string TypeName => typeof(WeldCommonAttributes).ToShortString(); 
    }
}
