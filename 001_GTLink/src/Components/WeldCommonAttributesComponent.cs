/*
 * Builds a Tekla WeldCommonAttributes object from optional Grasshopper inputs and outputs it
 * wrapped in a WeldCommonAttributesGoo. Registration declares nine inputs and makes them all
 * optional. SolveInstance then reads each input by its ParamInfos name and uses a default when an
 * input is empty; enum inputs are converted through EnumHelpers.ObjectToEnumValue. The two flags
 * default to true, position defaults to WELD_POSITION_PLUS_Y, the other enums default to their
 * zero value and phase defaults to null. A UDA string that fails to parse ends the solve with an
 * error and no output.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Weld;
using System;

namespace GTLink.Components
{
    public class WeldCommonAttributesComponent:TeklaComponentBase
    {
        public WeldCommonAttributesComponent():
            base(ParamInfos.WeldCommonAttributesComponent)
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new GTLink.Types.Param_DoubleClickBoolean(
                    ParamInfos.WeldAround));
            pManager.AddParameter(
                new GTLink.Types.Param_DoubleClickBoolean(
                    ParamInfos.WeldWorkshop));
            pManager.AddParameter(
                new EnumParam<WeldPositionEnum>(
                    ParamInfos.WeldPosition));
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldIntermittentTypeEnum>(
                    ParamInfos.WeldShape));
            pManager.AddParameter(
                new EnumParam<WeldCommonAttributes.WeldConnectAsssembliesEnum>(
                    ParamInfos.WeldConnectAs));
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldPlacementTypeEnum>(
                    ParamInfos.WeldPlacement));
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldPreparationTypeEnum>(
                    ParamInfos.WeldPreparation));
            // The phase input is linked to PhaseCatalogComponent as its component control.
            pManager.AddParameter(
                new Param_DoubleClickInteger(
                    ParamInfos.Phase,
                    componentControl: typeof(PhaseCatalogComponent)));
            pManager.AddTextParameter(
                ParamInfos.UDAInput.Name,
                ParamInfos.UDAInput.NickName,
                ParamInfos.UDAInput.Description,
                GH_ParamAccess.item);

            // This loop runs after every input has been added, so all nine inputs, including the
            // UDA text, become optional; an input added below the loop would stay required.
            for(int i=0; i<pManager.ParamCount;i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new WeldCommonAttributesParam(
                    ParamInfos.WeldCommonAttributes));
        }

        /// <summary>
        /// Each GetData call looks up its input by the same ParamInfos name used at registration.
        /// If only one side is renamed, the lookup returns false and the default is used silently.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            WeldCommonAttributes output = new WeldCommonAttributes();

            // WELD AROUND -------------------------------
            bool weldAround = false;
            // When the input is unconnected or empty, GetData returns false and the flag defaults
            // to true, not to the false value the local starts with.
            if (!DA.GetData(ParamInfos.WeldAround.Name, ref weldAround))
            {
                output.WeldAround = true;
            }
            else
            {
                output.WeldAround = weldAround;
            }
            // ---------------------------------------------


            // WELD SHOP -----------------------------------
            bool weldWorkshop = false;
            if (!DA.GetData(ParamInfos.WeldWorkshop.Name, ref weldWorkshop))
            {
                output.WeldWorkshop = true;
            }
            else
            {
                output.WeldWorkshop = weldWorkshop;
            }
            // ---------------------------------------------

            object objPosition = null;
            if (!DA.GetData(ParamInfos.WeldPosition.Name, ref objPosition))
            {
                objPosition = null;
            }
            // ObjectToEnumValue returns a nullable enum. A null result falls back to
            // WELD_POSITION_PLUS_Y instead of the enum's zero value.
            output.WeldPosition =
                EnumHelpers.ObjectToEnumValue<WeldPositionEnum>(
                    objPosition)??WeldPositionEnum.WELD_POSITION_PLUS_Y;

            object objShape = null;
            if(!DA.GetData(ParamInfos.WeldShape.Name, ref objShape))
            {
                objShape = null;
            }
            // GetValueOrDefault turns a null result into the enum value whose underlying number is
            // 0.
            output.WeldShape =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldIntermittentTypeEnum>(
                    objShape).GetValueOrDefault();

            object objConnectAs = null;
            if(!DA.GetData(ParamInfos.WeldConnectAs.Name, ref objConnectAs))
            {
                objConnectAs = null;
            }
            // The enum input is reduced to a bool that is true only for SUB_ASSEMBLY. Any other
            // value gives false, and so does a missing input, because it becomes the zero enum
            // value.
            output.ConnectAsssemblies =
                EnumHelpers.ObjectToEnumValue<WeldCommonAttributes.WeldConnectAsssembliesEnum>(
                    objConnectAs).GetValueOrDefault() ==
                        WeldCommonAttributes.WeldConnectAsssembliesEnum.SUB_ASSEMBLY;

            object objPlacement = null;
            if(!DA.GetData(ParamInfos.WeldPlacement.Name, ref objPlacement))
            {
                objPlacement = null;
            }
            output.WeldPlacement =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldPlacementTypeEnum>(
                    objPlacement).GetValueOrDefault();

            object objPrep = null;
            if(!DA.GetData(ParamInfos.WeldPreparation.Name, ref objPrep))
            {
                objPrep = null;
            }
            output.WeldPreparation =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldPreparationTypeEnum>(
                    objPrep).GetValueOrDefault();

            // PHASE ---------------------------------------
            if (!DA.GetData(ParamInfos.Phase.Name, ref output.Phase))
            {
                // Phase is read directly into the output field, so when the input is absent the
                // field is explicitly set back to null.
                output.Phase = null;
            }
            // ---------------------------------------------

            // UDAs ----------------------------------------
            string udaInput = null;
            // UDAs are parsed only when text was supplied; otherwise the field keeps the value the
            // new WeldCommonAttributes was created with.
            if (DA.GetData(ParamInfos.UDAInput.Name, ref udaInput))
            {
                try
                {
                    output.UDAs = Tools.Attributes.Parse(udaInput, true);
                }
                catch(Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UDA parsing error: " + ex.Message);
                    // Returning here skips SetData, so this solve produces no output rather than
                    // attributes without their UDAs.
                    return;
                }
            }
            // ---------------------------------------------

            DA.SetData(
                ParamInfos.WeldCommonAttributes.Name,
                new WeldCommonAttributesGoo(output));
        }

        /// <summary>
        /// Puts the component in the quarternary exposure section of its Grasshopper panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconWeldCommonAttributes;
    }
}
