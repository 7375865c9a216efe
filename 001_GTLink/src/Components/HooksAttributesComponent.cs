/*
 * Builds a reinforcement hook attributes value from optional start-hook and end-hook inputs:
 * shape, angle, radius, length and rotation for each end. RegisterInputParams declares the inputs
 * and marks them all optional. SolveInstance reads each input by name into a
 * HookAttributesPrimitive, using null for a missing shape and 0 for a missing number. It then
 * outputs the result of GetAttributes wrapped in HookAttributesGoo.
 */
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class HooksAttributesComponent : TeklaComponentBase
    {
        /// <summary>
        /// The component's name, nickname and description come from the ParamInfos entry passed to
        /// the base constructor.
        /// </summary>
        public HooksAttributesComponent()
          : base(ParamInfos.HooksAttributesComponent)
        { }

        /// <summary>
        /// Tertiary exposure places the component in the third section of its Grasshopper toolbar
        /// panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Resources.IconRebarHooks;

        /// <summary>
        /// Inputs are registered as five start-hook values followed by the same five for the end
        /// hook. The two shape inputs use EnumParam so they take values of RebarHookShapeEnum.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.StartHookShape));
            pManager.AddNumberParameter(ParamInfos.StartHookAngle.Name, ParamInfos.StartHookAngle.NickName, ParamInfos.StartHookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartHookRadius.Name, ParamInfos.StartHookRadius.NickName, ParamInfos.StartHookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartHookLength.Name, ParamInfos.StartHookLength.NickName, ParamInfos.StartHookLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartHookRotation.Name, ParamInfos.StartHookRotation.NickName, ParamInfos.StartHookRotation.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<RebarHookData.RebarHookShapeEnum>(ParamInfos.EndHookShape));
            pManager.AddNumberParameter(ParamInfos.EndHookAngle.Name, ParamInfos.EndHookAngle.NickName, ParamInfos.EndHookAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndHookRadius.Name, ParamInfos.EndHookRadius.NickName, ParamInfos.EndHookRadius.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndHookLength.Name, ParamInfos.EndHookLength.NickName, ParamInfos.EndHookLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndHookRotation.Name, ParamInfos.EndHookRotation.NickName, ParamInfos.EndHookRotation.Description, GH_ParamAccess.item);

            // Making every registered input optional lets the component solve with nothing
            // connected; SolveInstance then fills in the defaults.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HookAttributesParam(ParamInfos.HookAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The fields are passed by ref to GetData, so the primitive exposes them as fields
            // rather than properties.
            var attribs = new HookAttributesPrimitive();
            // GetData returns false when the named input has no data. A shape stays nullable so
            // that a missing shape stays distinct from every enum value.
            if (!DA.GetData(ParamInfos.StartHookShape.Name, ref attribs.StartHookShape))
                attribs.StartHookShape = null;
            // A missing number defaults to 0. For example, with only StartHookAngle = 90
            // connected, every other number is 0 and both shapes are null.
            if (!DA.GetData(ParamInfos.StartHookAngle.Name, ref attribs.StartHookAngle))
                attribs.StartHookAngle = 0;
            if (!DA.GetData(ParamInfos.StartHookRadius.Name, ref attribs.StartHookRadius))
                attribs.StartHookRadius = 0;
            if (!DA.GetData(ParamInfos.StartHookLength.Name, ref attribs.StartHookLength))
                attribs.StartHookLength = 0;
            if (!DA.GetData(ParamInfos.StartHookRotation.Name, ref attribs.StartHookRotation))
                attribs.StartHookRotation = 0;
            if (!DA.GetData(ParamInfos.EndHookShape.Name, ref attribs.EndHookShape))
                attribs.EndHookShape = null;
            if (!DA.GetData(ParamInfos.EndHookAngle.Name, ref attribs.EndHookAngle))
                attribs.EndHookAngle = 0;
            if (!DA.GetData(ParamInfos.EndHookRadius.Name, ref attribs.EndHookRadius))
                attribs.EndHookRadius = 0;
            if (!DA.GetData(ParamInfos.EndHookLength.Name, ref attribs.EndHookLength))
                attribs.EndHookLength = 0;
            if (!DA.GetData(ParamInfos.EndHookRotation.Name, ref attribs.EndHookRotation))
                attribs.EndHookRotation = 0;

            // The output is looked up by the same ParamInfos name used when registering it.
            DA.SetData(ParamInfos.HookAttributes.Name, new HookAttributesGoo(attribs.GetAttributes()));
        }
    }
}
