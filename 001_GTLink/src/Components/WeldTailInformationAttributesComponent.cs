/*
 * Builds a Tekla WeldTailInformationAttributes object from six optional Grasshopper inputs and
 * outputs it wrapped in a WeldTailInformationAttributesGoo. Each input is read by its ParamInfos
 * name. The three enum inputs go through EnumHelpers.ObjectToEnumValue and fall back to their zero
 * value. The two numbers fall back to 0 and the reference text to null. No value is checked or
 * rejected, and there is no early return, so the solve always sets the output.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.Collections.Generic;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class WeldTailInformationAttributesComponent:TeklaComponentBase
    {
        public WeldTailInformationAttributesComponent():
            base(ParamInfos.WeldTailInformationAttributesComponent)
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldNDTInspectionEnum>(
                    ParamInfos.WeldNDTInspection));
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldElectrodeClassificationEnum>(
                    ParamInfos.WeldElectrodeClassification));
            pManager.AddNumberParameter(
                ParamInfos.WeldElectrodeStrength.Name,
                ParamInfos.WeldElectrodeStrength.NickName,
                ParamInfos.WeldElectrodeStrength.Description,
                GH_ParamAccess.item);
            pManager.AddNumberParameter(
                ParamInfos.WeldElectrodeCoefficient.Name,
                ParamInfos.WeldElectrodeCoefficient.NickName,
                ParamInfos.WeldElectrodeCoefficient.Description,
                GH_ParamAccess.item);
            pManager.AddParameter(
                new EnumParam<BaseWeld.WeldProcessTypeEnum>(
                    ParamInfos.WeldProcessType));
            pManager.AddTextParameter(
                ParamInfos.WeldReferenceText.Name,
                ParamInfos.WeldReferenceText.NickName,
                ParamInfos.WeldReferenceText.Description,
                GH_ParamAccess.item
                );
            

            // Every input becomes optional, so each read below must handle GetData returning
            // false.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new WeldTailInformationAttributesParam(
                    ParamInfos.WeldTailInformationAttributes
                    ));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            WeldTailInformationAttributes output = new WeldTailInformationAttributes();

            // NDT INSPECTION -------------------------------
            object objNDT = null;
            if (!DA.GetData(ParamInfos.WeldNDTInspection.Name, ref objNDT))
            {
                objNDT = null;
            }
            // A missing NDT input, or one that converts to a null enum, becomes the enum value
            // numbered 0.
            output.NDTInspection =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldNDTInspectionEnum>(
                    objNDT).GetValueOrDefault();
            // ---------------------------------------------
            object objElectrode = null;
            if(!DA.GetData(ParamInfos.WeldElectrodeClassification.Name, ref objElectrode))
            {
                objElectrode = null;
            }
            output.ElectrodeClassification =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldElectrodeClassificationEnum>(
                    objElectrode).GetValueOrDefault();

            // Strength and coefficient are passed through without range checks. A missing input
            // gives 0, and any number supplied, including a negative one, is stored as given.
            double strength = 0;
            if(!DA.GetData(ParamInfos.WeldElectrodeStrength.Name, ref strength))
            {
                strength = 0;
            }
            output.ElectrodeStrength = strength;

            double coefficient = 0;
            if(!DA.GetData(ParamInfos.WeldElectrodeCoefficient.Name, ref coefficient))
            {
                coefficient = 0;
            }
            output.ElectrodeCoefficient = coefficient;

            object objProcess = null;
            if(!DA.GetData(ParamInfos.WeldProcessType.Name, ref objProcess))
            {
                objProcess = null;
            }
            // The process type follows the same rule as the other enums: a null result becomes the
            // value numbered 0.
            output.ProcessType =
                EnumHelpers.ObjectToEnumValue<BaseWeld.WeldProcessTypeEnum>(
                    objProcess).GetValueOrDefault();

            string text = null;
            if(!DA.GetData(ParamInfos.WeldReferenceText.Name, ref text))
            {
                text = null;
            }
            // Missing text is stored as null, not replaced by an empty string.
            output.ReferenceText = text;

            // The output is looked up by the same name that RegisterOutputParams registered.
            DA.SetData(
                ParamInfos.WeldTailInformationAttributes.Name,
                new WeldTailInformationAttributesGoo(output));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconWeldTailAttributes;
        /// <summary>
        /// Uses the same quarternary exposure as WeldCommonAttributesComponent, so both weld
        /// attribute builders appear in the same panel section.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
