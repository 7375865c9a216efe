/*
 * Carries weld tail information on Grasshopper wires: NDT inspection, electrode classification,
 * strength and coefficient, process type and reference text. WeldTailInformationAttributesParam
 * creates WeldTailInformationAttributesGoo for incoming data. That goo's CastFrom accepts only a
 * WeldTailInformationAttributes instance and passes other input to the base GH_Goo cast. The param
 * also adds a menu item for inserting its default source component.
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
    /// Plain holder with public fields and no checks; the enum fields use Tekla's BaseWeld enums.
    /// </summary>
    public class WeldTailInformationAttributes
    {
        public BaseWeld.WeldNDTInspectionEnum NDTInspection;
        public BaseWeld.WeldElectrodeClassificationEnum ElectrodeClassification;
        public double ElectrodeStrength;
        public double ElectrodeCoefficient;
        public BaseWeld.WeldProcessTypeEnum ProcessType;
        public string ReferenceText;
    }

    public class WeldTailInformationAttributesParam : GH_Param<GH_Goo<WeldTailInformationAttributes>>, IDoubleClickParam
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
        public Type DefaultSourceType { get; set; } = typeof(WeldTailInformationAttributesComponent);
        
        public WeldTailInformationAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public WeldTailInformationAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        protected override GH_Goo<WeldTailInformationAttributes> InstantiateT()
        {
            return new WeldTailInformationAttributesGoo();
        }

        /// <summary>
        /// Stable GUID that identifies the param in saved definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a2d46102-9a4c-487c-b9a8-c560a220d8c6");

        protected override System.Drawing.Bitmap Icon => Resources.IconWeldTailAttributes;
    }

    public class WeldTailInformationAttributesGoo : GH_Goo<WeldTailInformationAttributes>
    {
        public WeldTailInformationAttributesGoo()
        {
        }

        public WeldTailInformationAttributesGoo(WeldTailInformationAttributes attr) : base(attr)
        {
        }

        /// <summary>
        /// The copy wraps the same attributes instance rather than cloning it.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new WeldTailInformationAttributesGoo(Value);
        }

        /// <summary>
        /// Reported valid even when no value is held.
        /// </summary>
        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is WeldTailInformationAttributes)
            {
                Value = source as WeldTailInformationAttributes;
                return true;
            }

            return base.CastFrom(source);
        }

        /// <summary>
        /// Prints the short type name, not the tail values.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }

        public override string TypeDescription => "Tekla weld tail information attributes";

        public override string TypeName => typeof(WeldTailInformationAttributes).ToShortString();
    }
}
