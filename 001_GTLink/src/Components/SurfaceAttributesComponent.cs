/*
 * Builds a LegSurfaceAttributes value from optional leg-face inputs and emits it as
 * SurfaceAttributesGoo. The offset input accepts a list but only its first entry is kept. The
 * layer order number, bar-side flip and create-holes flag are read into the struct's fields by
 * ref, with 0 or false when they are missing.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System.Collections.Generic;
using System.Drawing;

namespace GTLink.Components
{
    public class SurfaceAttributesComponent : TeklaComponentBase
    {
        public SurfaceAttributesComponent() : base(ParamInfos.SurfaceAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Offsets are registered with list access, though SolveInstance uses just one value.
            pManager.AddNumberParameter(ParamInfos.LegFaceAdditionalOffset.Name, ParamInfos.LegFaceAdditionalOffset.NickName, ParamInfos.LegFaceAdditionalOffset.Description, GH_ParamAccess.list);
            pManager.AddIntegerParameter(ParamInfos.LegFaceLayerOrderNumber.Name, ParamInfos.LegFaceLayerOrderNumber.NickName, ParamInfos.LegFaceLayerOrderNumber.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.FlipBarSide));
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.LegSurfaceCreateHoles));

            // All inputs are optional, so an unconnected component still yields defaulted surface
            // attributes.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new SurfaceAttributesParam(ParamInfos.SurfaceAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LegSurfaceAttributes surfaceAttributes = new LegSurfaceAttributes();

            List<double> OffsetList = new List<double>();
            // A failed read or an empty list gives an offset of 0. Otherwise only the first entry
            // is used, so [10, 20] gives 10.
            if (!DA.GetDataList<double>(ParamInfos.LegFaceAdditionalOffset.Name, OffsetList) || OffsetList.Count == 0)
            {
                surfaceAttributes.AdditionalOffset = 0;
            }
            else surfaceAttributes.AdditionalOffset = OffsetList[0];

            // The layer order number falls back to 0 when it is not supplied.
            if (!DA.GetData<int>(ParamInfos.LegFaceLayerOrderNumber.Name, ref surfaceAttributes.LayerOrderNumber)) { surfaceAttributes.LayerOrderNumber = 0; }
            // The FlipBarSide input feeds the Reversed field, which defaults to false.
            if (!DA.GetData<bool>(ParamInfos.FlipBarSide.Name, ref surfaceAttributes.Reversed)) { surfaceAttributes.Reversed = false; }
            // CreateHoles is false unless it is supplied.
            if (!DA.GetData<bool>(ParamInfos.LegSurfaceCreateHoles.Name, ref surfaceAttributes.CreateHoles)) { surfaceAttributes.CreateHoles = false; }

            // The LegSurfaceAttributes value is wrapped in SurfaceAttributesGoo for the
            // SurfaceAttributesParam output.
            DA.SetData(ParamInfos.SurfaceAttributes.Name, new SurfaceAttributesGoo(surfaceAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.IconRebarSurface;
    }
}
