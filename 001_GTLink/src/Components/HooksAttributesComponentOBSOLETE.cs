/*
 * Builds rebar hook attributes with a separate shape, angle, radius and length for the start and
 * the end of a bar, and outputs them as one HookAttributesGoo. Each of the eight inputs is
 * optional and is read by parameter name. A missing number becomes 0.0 and a missing shape becomes
 * null. Unlike the single-hook component, this one copies no value between ends and sets no
 * message, so each end holds only what its own inputs supply.
 */
using System.Drawing;
using GTLink.Properties;
using Grasshopper.Kernel;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using GTLink.Types;
using GTLink.Tools;

namespace GTLink.Components
{
    public class HooksAttributesComponentOBSOLETE: TeklaComponentBase
    {
        public HooksAttributesComponentOBSOLETE()
            : base(ParamInfos.HooksAttributesComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Start inputs take the first four slots and end inputs the last four, each group in
            // the order shape, angle, radius, length.
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.StartHookShape));
            pManager.AddNumberParameter(ParamInfos.StartHookAngle.Name, ParamInfos.StartHookAngle.NickName, ParamInfos.StartHookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartHookRadius.Name, ParamInfos.StartHookRadius.NickName, ParamInfos.StartHookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartHookLength.Name, ParamInfos.StartHookLength.NickName, ParamInfos.StartHookLength.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.EndHookShape));
            pManager.AddNumberParameter(ParamInfos.EndHookAngle.Name, ParamInfos.EndHookAngle.NickName, ParamInfos.EndHookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndHookRadius.Name, ParamInfos.EndHookRadius.NickName, ParamInfos.EndHookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndHookLength.Name, ParamInfos.EndHookLength.NickName, ParamInfos.EndHookLength.Description, GH_ParamAccess.item);

            // Every input is marked optional after registration, so the component still solves
            // with nothing connected, and each field then takes its default.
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
            if (!DA.GetData(ParamInfos.StartHookShape.Name, ref hookAttribs.StartHookShape))
            {
                // If not supplied, set some default, to make it work with recessed connections
                hookAttribs.StartHookShape = null;
            }
            // Each number is filled through its ref field. When GetData finds no data, the field
            // is set to 0.0 explicitly.
            if (!DA.GetData(ParamInfos.StartHookAngle.Name, ref hookAttribs.StartHookAngle))
            {
                hookAttribs.StartHookAngle = 0.0;
            }
            if (!DA.GetData(ParamInfos.StartHookRadius.Name, ref hookAttribs.StartHookRadius))
            {
                hookAttribs.StartHookRadius = 0.0;
            }
            if (!DA.GetData(ParamInfos.StartHookLength.Name, ref hookAttribs.StartHookLength))
            {
                hookAttribs.StartHookLength = 0.0;
            }

            // The end shape is handled like the start shape: it is null when absent, not the
            // CUSTOM_HOOK default used by the single-hook component.
            if (!DA.GetData(ParamInfos.EndHookShape.Name, ref hookAttribs.EndHookShape))
            {
                // If not supplied, set some default, to make it work with recessed connections
                hookAttribs.EndHookShape = null;
            }
            // Example: if only the end angle is connected, as 90, the end angle becomes 90, both
            // shapes stay null and the other six numbers are 0.0.
            if (!DA.GetData(ParamInfos.EndHookAngle.Name, ref hookAttribs.EndHookAngle))
            {
                hookAttribs.EndHookAngle = 0.0;
            }
            if (!DA.GetData(ParamInfos.EndHookRadius.Name, ref hookAttribs.EndHookRadius))
            {
                hookAttribs.EndHookRadius = 0.0;
            }
            if (!DA.GetData(ParamInfos.EndHookLength.Name, ref hookAttribs.EndHookLength))
            {
                hookAttribs.EndHookLength = 0.0;
            }

            //Create the new Goo and set data
            DA.SetData(ParamInfos.HookAttributes.Name, new HookAttributesGoo(hookAttribs.GetAttributes()));
        }

        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps this component off the toolbar.
            get	{ return GH_Exposure.hidden;}
        }

        protected override Bitmap Icon
        {
            get { return Resources.IconRebarHooks; }
        }
    }
}
