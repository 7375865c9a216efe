/*
 * Carries Tekla rebar cranking data on Grasshopper wires. CrankingAttributesGoo holds the value.
 * Its CastFrom accepts a ready CrankingAttributes or another goo holding one. It also accepts a
 * RebarCranking or RebarCrankingNullable, either directly or inside any goo that can cast to it,
 * and turns them into CrankingAttributes through the two GetCrankingAttributes overloads.
 * CrankingAttributesParam is the wire parameter: it creates this goo for incoming data and adds a
 * menu item for inserting its default source component.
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
    public class CrankingAttributesGoo : GH_Goo<CrankingAttributes>
    {
        public CrankingAttributesGoo()
        {}
        public CrankingAttributesGoo(CrankingAttributes attr) : base(attr)
        {}
        /// <summary>
        /// The copy wraps the same CrankingAttributes instance, so changing a field through one goo
        /// shows in the other.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new CrankingAttributesGoo(Value);
        }
        /// <summary>
        /// Reported valid in every state, even when Value is null.
        /// </summary>
        public override bool IsValid => true;
        public override bool CastFrom(object source)
        {
            // Plain matches come first, so a value that already is CrankingAttributes is taken as
            // is before any RebarCranking conversion is tried.
            if (source is CrankingAttributes)
            {
                Value = source as CrankingAttributes;
                return true;
            }

            if (source is GH_Goo<CrankingAttributes>)
            {
                Value = (source as GH_Goo<CrankingAttributes>).Value;
                return true;
            }

            if (source is RebarCranking)
            {
                Value = GetCrankingAttributes(source as RebarCranking);
                return true;
            }

            // Any goo that can produce a RebarCranking is accepted here; the out variable is only
            // read when CastTo returned true.
            if (source is IGH_Goo && (source as IGH_Goo).CastTo(out RebarCranking castedValue))
            {
                Value = GetCrankingAttributes(castedValue);
                return true;
            }

            if (source is RebarCrankingNullable)
            {
                Value = GetCrankingAttributes(source as RebarCrankingNullable);
                return true;
            }

            if (source is IGH_Goo && (source as IGH_Goo).CastTo(out RebarCrankingNullable castedValue2))
            {
                Value = GetCrankingAttributes(castedValue2);
                return true;
            }

            return base.CastFrom(source);
        }


        /// <summary>
        /// Copies each field of a non-nullable RebarCranking. The cranking type goes through
        /// ObjectToEnumValue, and if that gives no value the enum's zero member is used, not
        /// STANDARD.
        /// </summary>
        public static CrankingAttributes GetCrankingAttributes(RebarCranking crankingData)
        {
            return new CrankingAttributes()
            {
                CrankSide = crankingData.CrankSide,
                CrankRotation = crankingData.CrankRotation,
                CrankedStraightLength = crankingData.CrankStraightLength,
                CrankedLengthType = crankingData.CrankedLengthType,
                CrankedRatio = crankingData.CrankedRatio,
                CrankedDistance = crankingData.CrankedDistance,
                CrankedOffset = crankingData.CrankedOffset,
                CrankingType = ((object)crankingData.CrankingType).ObjectToEnumValue<RebarCrankingNullable.EndCrankingTypeEnum>().GetValueOrDefault()
            };
        }
        /// <summary>
        /// Every missing numeric or length-type value becomes its type default, for example 0 for a
        /// missing CrankedRatio. A missing cranking type becomes STANDARD. CrankSide is set to
        /// INSIDE without reading the source.
        /// </summary>
        public static CrankingAttributes GetCrankingAttributes(RebarCrankingNullable crankingData)
        {
            return new CrankingAttributes()
            {
                CrankSide = RebarCranking.CrankSideEnum.INSIDE,
                CrankRotation = crankingData.CrankRotation.GetValueOrDefault(),
                CrankedStraightLength = crankingData.CrankStraightLength.GetValueOrDefault(),
                CrankedLengthType = crankingData.CrankedLengthType.GetValueOrDefault(),
                CrankedRatio = crankingData.CrankedRatio.GetValueOrDefault(),
                CrankedDistance = crankingData.CrankedDistance.GetValueOrDefault(),
                CrankedOffset = crankingData.CrankedOffset.GetValueOrDefault(),
                CrankingType = ((object)crankingData.CrankingType).ObjectToEnumValue<RebarCrankingNullable.EndCrankingTypeEnum>().GetValueOrDefault(RebarCrankingNullable.EndCrankingTypeEnum.STANDARD)
            };
        }

        /// <summary>
        /// Shows only the short type name, never the field values, so two different cranking
        /// settings print the same.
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

        public override string TypeName => typeof(CrankingAttributes).ToShortString();
    }

    /// <summary>
    /// DefaultSourceType is the component type this param reports as its default source; the param
    /// hands itself to DoubleClickParamHelper to build the menu item.
    /// </summary>
    public class CrankingAttributesParam : GH_Param<GH_Goo<CrankingAttributes>>, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        public Type DefaultSourceType { get; set; } = typeof(CrankingAttributesComponent);
        
        public CrankingAttributesParam(IGH_InstanceDescription tag) : base(tag)
        {

        }

        public CrankingAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access)
        {

        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this); 
        }

        /// <summary>
        /// Incoming wire data is put into this goo through its CastFrom, so the conversions above
        /// decide what this param accepts.
        /// </summary>
        protected override GH_Goo<CrankingAttributes> InstantiateT()
        {
            return new CrankingAttributesGoo();
        }

        /// <summary>
        /// Saved definitions refer to the param by this fixed GUID, so changing it breaks existing
        /// files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("67d12e80-4042-4146-a10e-b4b7c852c4e7");

        protected override System.Drawing.Bitmap Icon => Resources.IconCranking;
    }
}
