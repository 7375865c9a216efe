/*
 * Builds one set of rebar hook attributes from an optional shape, angle, radius and length, and
 * applies the same values to both the start and the end of the bar. A missing shape falls back to
 * CUSTOM_HOOK and a missing number falls back to 0.0. The start fields are filled from the inputs
 * first and then copied to the end fields. The result is wrapped in a HookAttributesGoo for the
 * single output, and the chosen shape is also shown as the component's message.
 */
using System.Drawing;
using GTLink.Tools;
using GTLink.Properties;
using Grasshopper.Kernel;
using GTLink.Types;
using Tekla.Structures.Dialog;
using System;

using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class HookAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public HookAttributesComponentOBSOLETE()
            : base(ParamInfos.HookAttributesComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.HookShape));
            pManager.AddNumberParameter(ParamInfos.HookAngle.Name, ParamInfos.HookAngle.NickName, ParamInfos.HookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.HookRadius.Name, ParamInfos.HookRadius.NickName, ParamInfos.HookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.HookLength.Name, ParamInfos.HookLength.NickName, ParamInfos.HookLength.Description, GH_ParamAccess.item);

            // The loop runs over every registered input, so any input added above is made optional
            // too.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HookAttributesParam(ParamInfos.HookAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Create HookAttributesPrimitive with default value
            var hookAttribs = new HookAttributesPrimitive();

            //Try getting the inputs - set only if available
            if (!DA.GetData(ParamInfos.HookShape.Name, ref hookAttribs.StartHookShape))
            {
                // If not supplied, set some default, to make it work with recessed connections
                hookAttribs.StartHookShape = RebarHookData.RebarHookShapeEnum.CUSTOM_HOOK; // needed to enable End other settings
            }
            // Inputs are looked up by parameter name. GetData returns false when no data is
            // supplied, and that triggers the default.
            if(!DA.GetData(ParamInfos.HookAngle.Name, ref hookAttribs.StartHookAngle))
            {
                hookAttribs.StartHookAngle = 0.0;
            }
            if (!DA.GetData(ParamInfos.HookRadius.Name, ref hookAttribs.StartHookRadius))
            {
                hookAttribs.StartHookRadius = 0.0;
            }
            if (!DA.GetData(ParamInfos.HookLength.Name, ref hookAttribs.StartHookLength))
            {
                hookAttribs.StartHookLength = 0.0;
            }

            //Copy Start data to End to make them equal, but separate
            hookAttribs.EndHookShape = hookAttribs.StartHookShape;
            // These copies happen only after every default has been resolved, so the end mirrors
            // the final start values.
            hookAttribs.EndHookAngle = hookAttribs.StartHookAngle;
            hookAttribs.EndHookRadius = hookAttribs.StartHookRadius;
            // After this copy, the message line turns the start shape into text. CUSTOM_HOOK, for
            // example, has no "HOOK_" substring, so Replace leaves it whole before ToTitleCase.
            hookAttribs.EndHookLength = hookAttribs.StartHookLength;

            //Set the component name to match
            Message = EnumHelpers.ToTitleCase(EnumHelpers.ObjectToEnumValue<RebarHookData.RebarHookShapeEnum>(hookAttribs.StartHookShape).ToString().Replace("HOOK_", ""));

            //Create the new Goo and set data
            DA.SetData(ParamInfos.HookAttributes.Name, new HookAttributesGoo(hookAttribs.GetAttributes()));
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps this component off the toolbar.
                return GH_Exposure.hidden;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.IconRebarHook;
            }
        }
    }
}
