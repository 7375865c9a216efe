/*
 * Splits one part-attributes value into separate outputs for name, profile, material, finish,
 * class, phase and user-defined attributes. SolveInstance reads the single input and writes each
 * field to the output registered under the matching ParamInfos name. If no attributes value
 * arrives, no outputs are set.
 */
using Grasshopper.Kernel;

using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class ExpandPartAttributesComponent : TeklaComponentBase
    {
        public ExpandPartAttributesComponent() : base(ParamInfos.ExpandPartAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Takes a single attributes value, the only input.
            pManager.AddParameter(new PartAttributesParam(ParamInfos.PartAttributes));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs are keyed by the ParamInfos names, so SolveInstance must use the same names
            // when setting data.
            pManager.AddTextParameter(ParamInfos.Name.Name, ParamInfos.Name.NickName, ParamInfos.Name.Description);
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description);
            pManager.AddTextParameter(ParamInfos.Material.Name, ParamInfos.Material.NickName, ParamInfos.Material.Description);
            pManager.AddTextParameter(ParamInfos.Finish.Name, ParamInfos.Finish.NickName, ParamInfos.Finish.Description);
            pManager.AddTextParameter(ParamInfos.Class.Name, ParamInfos.Class.NickName, ParamInfos.Class.Description);
            // Phase is the only integer output; the other fields are text.
            pManager.AddIntegerParameter(ParamInfos.Phase.Name, ParamInfos.Phase.NickName, ParamInfos.Phase.Description);
            // The user-defined attributes go out through a text parameter.
            pManager.AddTextParameter(ParamInfos.UDAOutput.Name, ParamInfos.UDAOutput.NickName, ParamInfos.UDAOutput.Description);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PartAttributesGoo goo_attributes = null;
            // Returns early and sets no outputs when the input is missing or cannot be read.
            if (!DA.GetData(ParamInfos.PartAttributes.Name, ref goo_attributes))
                return;

            // Unwraps the goo to reach the attribute fields.
            var attributes = goo_attributes.Value;

            DA.SetData(ParamInfos.Name.Name, attributes.Name);
            DA.SetData(ParamInfos.Profile.Name, attributes.Profile);
            DA.SetData(ParamInfos.Material.Name, attributes.Material);
            DA.SetData(ParamInfos.Finish.Name, attributes.Finish);
            DA.SetData(ParamInfos.Class.Name, attributes.Class);
            DA.SetData(ParamInfos.Phase.Name, attributes.Phase);
            // The UDAs value is passed through as it is, and the text parameter converts it.
            DA.SetData(ParamInfos.UDAOutput.Name, attributes.UDAs);
        }

        /// <summary>
        /// Places the component in the tertiary exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconExpandAttributes;
    }
}
