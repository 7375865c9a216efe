/*
 * Builds a BoltHoleAttributes value from optional tolerance, hole type, depth, special-hole and
 * same-settings inputs and outputs it wrapped in BoltHoleAttributesGoo. Tolerance, type and depth
 * default to 2, THROUGH_PLATE and 0, so unconnected inputs still deliver these. Special holes are
 * parsed from text, one per bolted part, and then filled up to five entries. With no special-hole
 * input, the list is left as the constructor made it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class BoltHoleAttributesComponent : TeklaComponentBase
    {
        public BoltHoleAttributesComponent() : base(ParamInfos.BoltHoleAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(ParamInfos.BoltHoleTolerance.Name, ParamInfos.BoltHoleTolerance.NickName, ParamInfos.BoltHoleTolerance.Description, GH_ParamAccess.item, 2);
            pManager.AddParameter(new EnumParam<BoltGroupAttributes.BoltHoleTypeEnum>(ParamInfos.BoltHoleType, GH_ParamAccess.item, BoltGroupAttributes.BoltHoleTypeEnum.THROUGH_PLATE));
            pManager.AddNumberParameter(ParamInfos.BoltHoleDepth.Name, ParamInfos.BoltHoleDepth.NickName, ParamInfos.BoltHoleDepth.Description, GH_ParamAccess.item, 0);
            // One item per bolted part (up to 5): "type[; expansion x; expansion y; offset x; offset y]"
            pManager.AddTextParameter(ParamInfos.BoltSpecialHoles.Name, ParamInfos.BoltSpecialHoles.NickName, ParamInfos.BoltSpecialHoles.Description, GH_ParamAccess.list);
            pManager.AddBooleanParameter(ParamInfos.BoltSpecialHolesSameSettings.Name, ParamInfos.BoltSpecialHolesSameSettings.NickName, ParamInfos.BoltSpecialHolesSameSettings.Description, GH_ParamAccess.item, false);
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new BoltHoleAttributesParam(ParamInfos.BoltHoleAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var attributes = new BoltHoleAttributes();

            // One variable serves tolerance and depth; each is assigned only after its own GetData
            // succeeds.
            double value = 0;
            if (DA.GetData(ParamInfos.BoltHoleTolerance.Name, ref value))
                attributes.Tolerance = value;
            object type = null;
            if (DA.GetData(ParamInfos.BoltHoleType.Name, ref type))
                attributes.Type = type.ObjectToEnumValue<BoltGroupAttributes.BoltHoleTypeEnum>() ?? attributes.Type;
            if (DA.GetData(ParamInfos.BoltHoleDepth.Name, ref value))
                attributes.Depth = value;
            bool sameSettings = false;
            if (DA.GetData(ParamInfos.BoltSpecialHolesSameSettings.Name, ref sameSettings))
                attributes.SameSettings = sameSettings;

            var holes = new List<string>();
            if (DA.GetDataList(ParamInfos.BoltSpecialHoles.Name, holes) && holes.Any())
            {
                // Only the first five strings are used; any further ones are dropped.
                foreach (var hole in holes.Take(5))
                {
                    // A null item is read as empty text, which gives type Normal and all four
                    // numbers 0.
                    var values = (hole ?? "").Split(';');
                    // The first field names the hole type; an unknown name falls back to Normal,
                    // e.g. "Normal; 2.5" gives ExpansionX 2.5 and the other numbers 0.
                    var specialHole = new BoltSpecialHole
                    {
                        Type = values[0].Trim().ObjectToEnumValue<BoltSpecialHole.SpecialHoleType>() ?? BoltSpecialHole.SpecialHoleType.Normal
                    };
                    // Field i is parsed with the invariant culture, and a missing or unparsable
                    // field gives 0, e.g. "Normal; 3,5" gives ExpansionX 0 because the comma is
                    // not a decimal point there and thousands separators are not allowed.
                    double Number(int i) => values.Length > i && double.TryParse(values[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
                    specialHole.ExpansionX = Number(1);
                    specialHole.ExpansionY = Number(2);
                    specialHole.OffsetX = Number(3);
                    specialHole.OffsetY = Number(4);
                    attributes.SpecialHolesList.Add(specialHole);
                }
                // Pads with default holes up to five entries, one per part slot; two given strings
                // add three defaults.
                while (attributes.SpecialHolesList.Count < 5)
                    attributes.SpecialHolesList.Add(new BoltSpecialHole());
            }

            DA.SetData(ParamInfos.BoltHoleAttributes.Name, new BoltHoleAttributesGoo(attributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.BoltHolesAttributesGray;
    }
}
