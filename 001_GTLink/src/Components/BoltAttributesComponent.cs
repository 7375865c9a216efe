/*
 * Grasshopper component that builds one BoltAttributes value from optional inputs and outputs it
 * wrapped in BoltAttributesGoo. Each input that has data overwrites its field of a fresh
 * BoltAttributes, with the standard read before the size, so an explicit size input wins over the
 * catalog size. The assembly mask comes from the toggle row of BoltAttributesComponentAttributes
 * rather than from an input. That mask is applied only once it has been set, and it is saved to
 * and read from the document under the output parameter's name.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class BoltAttributesComponent : TeklaComponentBase
    {
        public BoltAttributesComponent() : base(ParamInfos.BoltAttributeComponent)
        {
        }

        public override void CreateAttributes()
        {
            m_attributes = new BoltAttributesComponentAttributes(this);
        }

        /// <summary>
        /// Valid only after CreateAttributes has installed the toggle attributes; Write, Read and
        /// SolveInstance all go through this cast.
        /// </summary>
        private BoltAttributesComponentAttributes ToggleAttributes => (BoltAttributesComponentAttributes)m_attributes;

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The mask is stored only once set, so a document saved before any toggle click holds
            // no key and a later Read leaves AssemblyGiven false.
            if (ToggleAttributes.AssemblyGiven)
                writer.SetInt32(ParamInfos.BoltAttributes.Name, ToggleAttributes.CurrentAssembly);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // The starting value is never used when the key is missing, because the setter runs
            // only when TryGetInt32 succeeds; that setter also marks AssemblyGiven.
            int assembly = 19;
            if (reader.TryGetInt32(ParamInfos.BoltAttributes.Name, ref assembly))
                ToggleAttributes.CurrentAssembly = assembly;
            return base.Read(reader);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.BoltStandard, GH_ParamAccess.item, typeof(BoltCatalogComponent)));
            pManager.AddNumberParameter(ParamInfos.BoltSize.Name, ParamInfos.BoltSize.NickName, ParamInfos.BoltSize.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<BoltGroup.BoltTypeEnum>(ParamInfos.BoltType, GH_ParamAccess.item));
            pManager.AddParameter(new EnumParam<BoltGroupAttributes.ConnectAs>(ParamInfos.BoltConnectAs, GH_ParamAccess.item));
            pManager.AddParameter(new EnumParam<BoltGroup.BoltThreadInMaterialEnum>(ParamInfos.BoltThreadInMaterial, GH_ParamAccess.item));
            pManager.AddNumberParameter(ParamInfos.BoltCutLength.Name, ParamInfos.BoltCutLength.NickName, ParamInfos.BoltCutLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.BoltExtraLength.Name, ParamInfos.BoltExtraLength.NickName, ParamInfos.BoltExtraLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.BoltStudLength.Name, ParamInfos.BoltStudLength.NickName, ParamInfos.BoltStudLength.Description, GH_ParamAccess.item);
            // Every input is optional, so an unconnected one just leaves the BoltAttributes
            // default in place.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new BoltAttributesParam(ParamInfos.BoltAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var boltAttributes = new BoltAttributes();

            string boltStandard = null;
            if (DA.GetData(ParamInfos.BoltStandard.Name, ref boltStandard) && !string.IsNullOrWhiteSpace(boltStandard))
            {
                // When BoltHelper finds a catalog item, both standard and size come from it.
                // Otherwise the trimmed text becomes the standard and the size is set to null
                // unless the size input below supplies one.
                var catalogItem = BoltHelper.GetBoltItem(boltStandard);
                boltAttributes.Standard = catalogItem?.Standard ?? boltStandard.Trim();
                boltAttributes.Size = catalogItem?.Size;
            }

            double size = 0;
            // A connected size overrides the catalog size, e.g. a catalog size of 20 with a Size
            // input of 24 ends as 24.
            if (DA.GetData(ParamInfos.BoltSize.Name, ref size))
                boltAttributes.Size = size;

            object value = null;
            if (DA.GetData(ParamInfos.BoltType.Name, ref value))
                boltAttributes.BoltType = value.ObjectToEnumValue<BoltGroup.BoltTypeEnum>() ?? boltAttributes.BoltType;
            value = null;
            if (DA.GetData(ParamInfos.BoltConnectAs.Name, ref value))
                boltAttributes.ConnectAs = value.ObjectToEnumValue<BoltGroupAttributes.ConnectAs>() == BoltGroupAttributes.ConnectAs.AS_SUB_ASSEMBLY;
            value = null;
            if (DA.GetData(ParamInfos.BoltThreadInMaterial.Name, ref value))
                boltAttributes.BoltThreadInMaterial = value.ObjectToEnumValue<BoltGroup.BoltThreadInMaterialEnum>() ?? boltAttributes.BoltThreadInMaterial;

            double length = 0;
            // One variable serves all three lengths; each field is assigned only after its own
            // GetData succeeds, so a value left from an earlier input never reaches the wrong
            // field.
            if (DA.GetData(ParamInfos.BoltCutLength.Name, ref length))
                boltAttributes.CutLength = length;
            if (DA.GetData(ParamInfos.BoltExtraLength.Name, ref length))
                boltAttributes.ExtraLength = length;
            if (DA.GetData(ParamInfos.BoltStudLength.Name, ref length))
                boltAttributes.StudLength = length;

            // Applied after all inputs.
            if (ToggleAttributes.AssemblyGiven)
                boltAttributes.SetAssemblySettings(ToggleAttributes.CurrentAssembly);

            DA.SetData(ParamInfos.BoltAttributes.Name, new BoltAttributesGoo(boltAttributes));
        }

        /// <summary>
        /// Places the component in the fourth section of its Grasshopper toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.BoltAttribute;
    }
}
