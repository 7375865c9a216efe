/*
 * Builds a BoltGroupAttributes value from an optional shape and optional X and Y distance lists
 * and outputs it wrapped in BoltGroupAttributesGoo. It starts from new BoltGroupAttributes(true),
 * and each input overwrites a field only when it has data. For a circle it warns when the first X
 * distance is below 1, since that value is read as a bolt count.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class BoltGroupAttributesComponent : TeklaComponentBase
    {
        public BoltGroupAttributesComponent() : base(ParamInfos.BoltGroupAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The ARRAY default means an unconnected shape input still delivers ARRAY.
            pManager.AddParameter(new EnumParam<BoltGroupAttributes.BoltShapeEnum>(ParamInfos.BoltShape, GH_ParamAccess.item, BoltGroupAttributes.BoltShapeEnum.ARRAY));
            pManager.AddNumberParameter(ParamInfos.BoltDistanceX.Name, ParamInfos.BoltDistanceX.NickName, ParamInfos.BoltDistanceX.Description, GH_ParamAccess.list);
            pManager.AddNumberParameter(ParamInfos.BoltDistanceY.Name, ParamInfos.BoltDistanceY.NickName, ParamInfos.BoltDistanceY.Description, GH_ParamAccess.list);
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new BoltGroupAttributesParam(ParamInfos.BoltGroupAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var attributes = new BoltGroupAttributes(true);

            object shape = null;
            if (DA.GetData(ParamInfos.BoltShape.Name, ref shape))
                attributes.Shape = shape.ObjectToEnumValue<BoltGroupAttributes.BoltShapeEnum>() ?? attributes.Shape;

            var distances = new List<double>();
            // Only non-empty lists replace the distances; an empty or unconnected input keeps the
            // ones the constructor set. A fresh list is made for Y instead of reusing the one
            // given to DistanceX.
            if (DA.GetDataList(ParamInfos.BoltDistanceX.Name, distances) && distances.Any())
                attributes.DistanceX = distances;
            distances = new List<double>();
            if (DA.GetDataList(ParamInfos.BoltDistanceY.Name, distances) && distances.Any())
                attributes.DistanceY = distances;

            // A circle takes the bolt count from Distance X and the diameter from Distance Y
            if (attributes.Shape == BoltGroupAttributes.BoltShapeEnum.CIRCLE && attributes.DistanceX.First() < 1)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"{ParamInfos.BoltDistanceX.Name} is the number of bolts of a circle.");

            DA.SetData(ParamInfos.BoltGroupAttributes.Name, new BoltGroupAttributesGoo(attributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.BoltGroupAttributesGray;
    }
}
