/*
 * Builds a bolt attribute value from optional Grasshopper inputs (standard, size, bolt type,
 * connect-as, thread-in-material, cut length, extra length) and outputs it as a BoltAttributesGoo.
 * A custom attributes object created in CreateAttributes holds an integer assembly setting. Write
 * and Read persist that setting as a string, and SolveInstance applies it to the result. Every
 * cast of m_attributes to BoltAttributesComponentAttributes relies on CreateAttributes having set
 * it. The component is hidden from the toolbar.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class BoltAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public BoltAttributesComponentOBSOLETE() : base(ParamInfos.BoltAttributeComponent)
        {
        }

        public override void CreateAttributes()
        {
            this.m_attributes = new BoltAttributesComponentAttributes(this);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Stores the assembly setting as its decimal text under the output parameter's name,
            // so Read can parse it back with int.TryParse.
            writer.SetString(ParamInfos.BoltAttributes.Name, ((BoltAttributesComponentAttributes)this.m_attributes).CurrentAssembly.ToString());
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            var assemblySetting = string.Empty;
            reader.TryGetString(ParamInfos.BoltAttributes.Name, ref assemblySetting);
            // A missing key leaves the string empty and a non-numeric value fails to parse; both
            // fall back to 19. For example, a stored "7" restores 7, while "abc" restores 19.
            if (!int.TryParse(assemblySetting, out int intAssemblySetting))
                intAssemblySetting = 19;

            ((BoltAttributesComponentAttributes)this.m_attributes).CurrentAssembly = intAssemblySetting;
            return base.Read(reader);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Types.Param_DoubleClickString(ParamInfos.BoltStandard, GH_ParamAccess.item, "UNDEFINED_BOLT", typeof(BoltCatalogComponent)));
            pManager.AddNumberParameter(ParamInfos.BoltSize.Name, ParamInfos.BoltSize.NickName, ParamInfos.BoltSize.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Types.EnumParam<Tekla.Structures.Model.BoltGroup.BoltTypeEnum>(ParamInfos.BoltType, GH_ParamAccess.item, Tekla.Structures.Model.BoltGroup.BoltTypeEnum.BOLT_TYPE_SITE));
            pManager.AddParameter(new Types.EnumParam<BoltGroupAttributes.ConnectAs>(ParamInfos.BoltConnectAs, GH_ParamAccess.item, BoltGroupAttributes.ConnectAs.AS_SECONDARY_PART));
            pManager.AddParameter(new Types.EnumParam<Tekla.Structures.Model.BoltGroup.BoltThreadInMaterialEnum>(ParamInfos.BoltThreadInMaterial, GH_ParamAccess.item, Tekla.Structures.Model.BoltGroup.BoltThreadInMaterialEnum.AUTO_BASED));
            pManager.AddNumberParameter(ParamInfos.BoltCutLength.Name, ParamInfos.BoltCutLength.NickName, ParamInfos.BoltCutLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.BoltExtraLength.Name, ParamInfos.BoltExtraLength.NickName, ParamInfos.BoltExtraLength.Description, GH_ParamAccess.item);
            // Making all seven inputs optional lets SolveInstance treat each unconnected input as
            // "keep the default or null" instead of failing the solve.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
            ((BoltAttributesComponentAttributes)this.m_attributes).CurrentAssembly = 19;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new BoltAttributesParam(ParamInfos.BoltAttributes, GH_ParamAccess.item));
            pManager[0].NickName = "                   A";
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var boltAttributes = new BoltAttributes();

            int boltType = 0;
            int connectType = 0;
            int threadMaterial = 0;
            int assembly = ((BoltAttributesComponentAttributes)this.m_attributes).CurrentAssembly;

            double? boltSize = 0;
            string boltStandard = string.Empty;
            double? cutLength = 0;
            double? extraLength = 0;

            // Both Standard and Size become null only when the standard input yields no data and
            // the text is blank. Otherwise the text is looked up in the bolt catalog.
            if (!DA.GetData(ParamInfos.BoltStandard.Name, ref boltStandard) && string.IsNullOrWhiteSpace(boltStandard))
            {
                boltAttributes.Standard = null;
                boltAttributes.Size = null;
            }
            else
            {
                var catalogItem = BoltHelper.GetBoltItem(boltStandard);
                if (catalogItem != null)
                {
                    // A catalog match supplies both size and standard. Unmatched text is still
                    // kept as the standard, with no size.
                    boltAttributes.Size = catalogItem.Size;
                    boltAttributes.Standard = catalogItem.Standard;
                }
                else
                {
                    boltAttributes.Standard = boltStandard;
                    boltAttributes.Size = null;
                }
            }
            // Runs after the catalog step, so an explicit size input overrides the catalog size.
            if (DA.GetData(ParamInfos.BoltSize.Name, ref boltSize))
                boltAttributes.Size = boltSize;

            // Enum inputs arrive as integers and are cast back to the Tekla enum types.
            if (DA.GetData(ParamInfos.BoltType.Name, ref boltType))
                boltAttributes.BoltType = (Tekla.Structures.Model.BoltGroup.BoltTypeEnum)boltType;

            if (DA.GetData(ParamInfos.BoltConnectAs.Name, ref connectType))
                boltAttributes.ConnectAs = connectType == 1;

            if (DA.GetData(ParamInfos.BoltThreadInMaterial.Name, ref threadMaterial))
                boltAttributes.BoltThreadInMaterial = (Tekla.Structures.Model.BoltGroup.BoltThreadInMaterialEnum)threadMaterial;

            // An unset length becomes null rather than staying at its initial 0.
            if (!DA.GetData(ParamInfos.BoltCutLength.Name, ref cutLength))
                cutLength = null;

            if (!DA.GetData(ParamInfos.BoltExtraLength.Name, ref extraLength))
                extraLength = null;

            boltAttributes.CutLength = cutLength;
            boltAttributes.ExtraLength = extraLength;

            // Applied after all inputs are read, using the setting held by the attributes object.
            boltAttributes.SetAssemblySettings(assembly);

            DA.SetData(ParamInfos.BoltAttributes.Name, new BoltAttributesGoo(boltAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.BoltAttribute;

    }
}
