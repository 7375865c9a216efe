/*
 * Builds one rebar hook definition from five optional inputs and applies the same values to both
 * the start and end hooks. Each numeric input that is missing falls back to 0. When no shape is
 * given, the shape depends on whether any numeric input arrived: with none, a 135 degree hook is
 * used, and with at least one, a custom hook is used so the supplied values take effect. The
 * chosen shape is shown as the component message, and the output is a single hook attributes item.
 */
using System;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using static GTLink.Tools.EnumHelpers;
using GTLink.Types;

namespace GTLink.Components
{
    public class HookAttributesComponent : TeklaComponentBase
    {
        public HookAttributesComponent() : base(ParamInfos.HookAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.HookShape, GH_ParamAccess.item));
            pManager.AddNumberParameter(ParamInfos.HookAngle.Name, ParamInfos.HookAngle.NickName, ParamInfos.HookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.HookRadius.Name, ParamInfos.HookRadius.NickName, ParamInfos.HookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.HookLength.Name, ParamInfos.HookLength.NickName, ParamInfos.HookLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.HookRotation.Name, ParamInfos.HookRotation.NickName, ParamInfos.HookRotation.Description, GH_ParamAccess.item);
            // Making every input optional lets the component run with no inputs and still produce
            // the default hook.
            for (int i = 0; i < pManager.ParamCount; i++) // set all to optional
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HookAttributesParam(ParamInfos.HookAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var hookAttributes = new HookAttributesPrimitive();

            // Stays true only when none of the four numeric inputs is supplied. It is read later
            // to pick the default shape.
            var allNull = true;

            if (!DA.GetData(ParamInfos.HookAngle.Name, ref hookAttributes.StartHookAngle))
                hookAttributes.StartHookAngle = 0;
            else
                allNull = false;

            if (!DA.GetData(ParamInfos.HookRadius.Name, ref hookAttributes.StartHookRadius))
                hookAttributes.StartHookRadius = 0;
            else
                allNull = false;

            if (!DA.GetData(ParamInfos.HookLength.Name, ref hookAttributes.StartHookLength))
                hookAttributes.StartHookLength = 0;
            else
                allNull = false;

            if (!DA.GetData(ParamInfos.HookRotation.Name, ref hookAttributes.StartHookRotation))
                hookAttributes.StartHookRotation = 0;
            else
                allNull = false;

            // For example, supplying only a radius of 32 sets allNull to false, so CUSTOM_HOOK is
            // chosen with an angle, length and rotation of 0.
            if(!DA.GetData(ParamInfos.HookShape.Name, ref hookAttributes.StartHookShape))
            {
                if (allNull)
                    hookAttributes.StartHookShape = RebarHookData.RebarHookShapeEnum.HOOK_135_DEGREES;
                else
                    hookAttributes.StartHookShape = RebarHookData.RebarHookShapeEnum.CUSTOM_HOOK;
            }

            // The end hook copies the start hook field by field, so this component cannot make the
            // two ends differ.
            hookAttributes.EndHookShape = hookAttributes.StartHookShape;
            hookAttributes.EndHookAngle = hookAttributes.StartHookAngle;
            hookAttributes.EndHookRadius = hookAttributes.StartHookRadius;
            hookAttributes.EndHookLength = hookAttributes.StartHookLength;
            hookAttributes.EndHookRotation = hookAttributes.StartHookRotation;

            // The shape enum name loses its HOOK_ prefix before title-casing, so HOOK_135_DEGREES
            // is title-cased from 135_DEGREES.
            Message = EnumHelpers.ObjectToEnumValue<RebarHookData.RebarHookShapeEnum>(hookAttributes.StartHookShape).ToString().Replace("HOOK_","").ToTitleCase();

            // The primitive is converted through GetAttributes and wrapped in a goo for the output
            // parameter.
            DA.SetData(ParamInfos.HookAttributes.Name, new HookAttributesGoo(hookAttributes.GetAttributes()));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => GTLink.Properties.Resources.IconRebarHook;
    }
}
