/*
 * Builds a BoltPosition value from an optional Position and six offset numbers and outputs it
 * wrapped in BoltPositionGoo. The position is cloned from the input only when one with a value
 * arrives. The start and end offsets are always set, each coordinate from its own input, which
 * defaults to 0.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class BoltPositionComponent : TeklaComponentBase
    {
        public BoltPositionComponent() : base(ParamInfos.BoltPositionComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PositionParam(ParamInfos.Position, GH_ParamAccess.item));
            // SolveInstance reads these inputs by name, so this order only sets their order on the
            // component.
            foreach (var info in new[] { ParamInfos.StartPointOffsetX, ParamInfos.StartPointOffsetY, ParamInfos.StartPointOffsetZ,
                                         ParamInfos.EndPointOffsetX, ParamInfos.EndPointOffsetY, ParamInfos.EndPointOffsetZ })
                pManager.AddNumberParameter(info.Name, info.NickName, info.Description, GH_ParamAccess.item, 0);
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new BoltPositionParam(ParamInfos.BoltPosition, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var boltPosition = new BoltPosition();

            PositionGoo position = null;
            // A missing goo or a goo with a null value leaves BoltPosition's own position
            // unchanged.
            if (DA.GetData(ParamInfos.Position.Name, ref position) && position?.Value != null)
                boltPosition.Position = position.Value.Clone();

            // Returns 0 when GetData fails; with the 0 defaults, an unconnected offset also reads
            // as 0.
            double Read(string name)
            {
                double value = 0;
                DA.GetData(name, ref value);
                return value;
            }
            // E.g. with only Start X = 50 connected, StartPointOffset is (50, 0, 0) and
            // EndPointOffset is (0, 0, 0).
            boltPosition.StartPointOffset = new Offset { Dx = Read(ParamInfos.StartPointOffsetX.Name), Dy = Read(ParamInfos.StartPointOffsetY.Name), Dz = Read(ParamInfos.StartPointOffsetZ.Name) };
            boltPosition.EndPointOffset = new Offset { Dx = Read(ParamInfos.EndPointOffsetX.Name), Dy = Read(ParamInfos.EndPointOffsetY.Name), Dz = Read(ParamInfos.EndPointOffsetZ.Name) };

            DA.SetData(ParamInfos.BoltPosition.Name, new BoltPositionGoo(boltPosition));
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.BoltPositionGray;
    }
}
