/*
 * Splits one numbering-attributes input into six outputs: the prefix and start number for parts,
 * the prefix and start number for assemblies, then the cast unit type and the pour phase. Prefixes
 * and start numbers are copied as they are. The last two are converted to text with ToString so
 * they fit the text outputs registered for them. Outputs are filled by name, so the names used in
 * SolveInstance must match those registered.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class ExpandNumberingAttributesComponent : TeklaComponentBase
    {
        public ExpandNumberingAttributesComponent() : base(ParamInfos.ExpandNumberingAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new NumberingAttributesParam(ParamInfos.NumberingAttributes, GH_ParamAccess.item));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registration order sets the order on the canvas: text, integer, text, integer, text,
            // text.
            pManager.AddTextParameter(ParamInfos.PartNumberPrefix.Name, ParamInfos.PartNumberPrefix.NickName, ParamInfos.PartNumberPrefix.Description, GH_ParamAccess.item);
            pManager.AddIntegerParameter(ParamInfos.PartNumberStartNumber.Name, ParamInfos.PartNumberStartNumber.NickName, ParamInfos.PartNumberStartNumber.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.AssemblyNumberPrefix.Name, ParamInfos.AssemblyNumberPrefix.NickName, ParamInfos.AssemblyNumberPrefix.Description, GH_ParamAccess.item);
            pManager.AddIntegerParameter(ParamInfos.AssemblyNumberStartNumber.Name, ParamInfos.AssemblyNumberStartNumber.NickName, ParamInfos.AssemblyNumberStartNumber.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.CastUnitType.Name, ParamInfos.CastUnitType.NickName, ParamInfos.CastUnitType.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.PourPhase.Name, ParamInfos.PourPhase.NickName, ParamInfos.PourPhase.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            NumberingAttributesGoo gooNumberingAttributes = null;
            // A missing or unconvertible input ends the iteration early, with all outputs left
            // empty.
            if (!DA.GetData(ParamInfos.NumberingAttributes.Name, ref gooNumberingAttributes)) { return; }

            NumberingAttributes numberingAttributes = gooNumberingAttributes.Value;

            DA.SetData(ParamInfos.PartNumberPrefix.Name, numberingAttributes.PartNumber.Prefix);
            DA.SetData(ParamInfos.PartNumberStartNumber.Name, numberingAttributes.PartNumber.StartNumber);
            DA.SetData(ParamInfos.AssemblyNumberPrefix.Name, numberingAttributes.AssemblyNumber.Prefix);
            DA.SetData(ParamInfos.AssemblyNumberStartNumber.Name, numberingAttributes.AssemblyNumber.StartNumber);
            // ToString turns these values into text because their outputs are text parameters
            // rather than typed values.
            DA.SetData(ParamInfos.CastUnitType.Name, numberingAttributes.CastUnitType.ToString());
            DA.SetData(ParamInfos.PourPhase.Name, numberingAttributes.PourPhase.ToString());
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconExpandNumbering;
    }
}
