/*
 * Parses one block of attribute text into name/value pairs and returns them as three parallel
 * lists: names, values, and a short type name for each value. The text is handed to
 * Tools.Attributes.Parse with false as its second argument. Blank or missing input skips parsing
 * and leaves every output empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System.Linq;
using System.Runtime;
using Tekla.Structures.Datatype;

namespace GTLink.Components
{
    public class ExpandUDAsComponent : TeklaComponentBase
    {
        public ExpandUDAsComponent() : base(ParamInfos.ExpandUDAsComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.UDAInput.Name, ParamInfos.UDAInput.NickName, ParamInfos.UDAInput.Description, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.UDAName.Name, ParamInfos.UDAName.NickName, ParamInfos.UDAName.Description, GH_ParamAccess.list);
            pManager.AddGenericParameter(ParamInfos.UDAValue.Name, ParamInfos.UDAValue.NickName, ParamInfos.UDAValue.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.UDATypeOutput.Name, ParamInfos.UDATypeOutput.NickName, ParamInfos.UDATypeOutput.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string attributesString = null;
            // The success flag is ignored; a missing input simply leaves the string null, and the
            // blank check below catches it.
            DA.GetData(ParamInfos.UDAInput.Name, ref attributesString);
            Attributes attributes = null;
            if (!string.IsNullOrWhiteSpace(attributesString))
            {
                attributes = Tools.Attributes.Parse(attributesString, false);
            }

            if (attributes != null)
            {
                // All three lists are projected from the same collection, so item i in each output
                // describes the same attribute.
                DA.SetDataList(ParamInfos.UDAName.Name, attributes.Select(u => u.Key));
                DA.SetDataList(ParamInfos.UDAValue.Name, attributes.Select(u => u.Value));
                // A null value yields a null type entry rather than being dropped, which keeps the
                // type list the same length as the other two.
                DA.SetDataList(ParamInfos.UDATypeOutput.Name, attributes.Select(u => u.Value != null ? u.Value.GetType().ToShortString() : null));
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconExpandUDA;
    }
}
