/*
 * Builds a LegSurfaceAttributes value from four optional inputs and outputs it wrapped in
 * SurfaceAttributesGoo. Each missing input falls back to zero or false, and only the first value
 * of the offset list is used.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System.Collections.Generic;
using System.Drawing;

namespace GTLink.Components
{
    public class SurfaceAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public SurfaceAttributesComponentOBSOLETE() : base(ParamInfos.SurfaceAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered with list access, although SolveInstance only reads the first element.
            pManager.AddNumberParameter(
                ParamInfos.LegFaceAdditionalOffset.Name,
                ParamInfos.LegFaceAdditionalOffset.NickName,
                ParamInfos.LegFaceAdditionalOffset.Description,
                GH_ParamAccess.list);

            pManager.AddIntegerParameter(
                ParamInfos.LegFaceLayerOrderNumber.Name,
                ParamInfos.LegFaceLayerOrderNumber.NickName,
                ParamInfos.LegFaceLayerOrderNumber.Description,
                GH_ParamAccess.item);

            pManager.AddBooleanParameter(
                ParamInfos.LegFaceReversed.Name,
                ParamInfos.LegFaceReversed.NickName,
                ParamInfos.LegFaceReversed.Description,
                GH_ParamAccess.item);

            pManager.AddBooleanParameter(
                ParamInfos.LegSurfaceCreateHoles.Name,
                ParamInfos.LegSurfaceCreateHoles.NickName,
                ParamInfos.LegSurfaceCreateHoles.Description,
                GH_ParamAccess.item);

            // All inputs are optional, so each one that is missing takes the fallback set in
            // SolveInstance.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            var outputParam = new SurfaceAttributesParam(
                ParamInfos.SurfaceAttributes,
                GH_ParamAccess.item);
            pManager.AddParameter(outputParam);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var surfaceData = new LegSurfaceAttributes();

            var offsetInput = new List<double>();
            // Missing offsets give 0. Otherwise the first entry wins: [10, 20] gives 10.
            if (!DA.GetDataList(ParamInfos.LegFaceAdditionalOffset.Name, offsetInput))
            {
                surfaceData.AdditionalOffset = 0;
            }
            else
            {
                surfaceData.AdditionalOffset = offsetInput[0];
            }

            // The field is passed by ref, so GetData writes straight into surfaceData, and a
            // missing input is reset to 0. Passing by ref this way only works because
            // LayerOrderNumber, Reversed and CreateHoles are fields, not properties.
            if (!DA.GetData(ParamInfos.LegFaceLayerOrderNumber.Name, ref surfaceData.LayerOrderNumber))
            {
                surfaceData.LayerOrderNumber = 0;
            }

            // Missing input leaves Reversed false.
            if (!DA.GetData(ParamInfos.LegFaceReversed.Name, ref surfaceData.Reversed))
            {
                surfaceData.Reversed = false;
            }

            // Missing input leaves CreateHoles false.
            if (!DA.GetData(ParamInfos.LegSurfaceCreateHoles.Name, ref surfaceData.CreateHoles))
            {
                surfaceData.CreateHoles = false;
            }

            // The attributes are wrapped in goo so they can travel on the SurfaceAttributesParam
            // output.
            DA.SetData(ParamInfos.SurfaceAttributes.Name, new SurfaceAttributesGoo(surfaceData));
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.IconRebarSurface;
    }
}
