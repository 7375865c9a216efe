/*
 * Reads Tekla points from the input and feeds them to the shared model-object pipeline of
 * CreateModelObjectComponent. GetSolverInput drops null entries, writes the Rhino versions of the
 * points straight to the output, and packs all points into one PointSolverInput. With no usable
 * points it warns and returns null instead of solver input. On removal from the document the
 * component calls DeleteObjects before the base cleanup.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Tools;
using Microsoft.Win32;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

namespace GTLink.Components
{
    public class GetPointComponentOBSOLETE : CreateModelObjectComponent
    {
        public GetPointComponentOBSOLETE() : base(ParamInfos.GetPointComponent)
        {
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            // Runs before base.RemovedFromDocument, so the deletion happens while the component
            // still belongs to the document.
            DeleteObjects(true, false);
            base.RemovedFromDocument(document);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Types.TeklaPointParamOBSOLETE( ParamInfos.TeklaPoint, GH_ParamAccess.list));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(
                ParamInfos.Point.Name,
                ParamInfos.Point.NickName,
                ParamInfos.Point.Description,
                GH_ParamAccess.tree);

            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var input = new SolverInputs(false, false);

            var pointInputs = new List<GH_Goo<Tekla.Structures.Geometry3d.Point>>();
            // EmptyInputs is raised both when the list could not be read and when it was read but
            // is empty.
            if (!DA.GetDataList(ParamInfos.TeklaPoint.Name, pointInputs) ||
                !pointInputs.Any())
            {
                input.EmptyInputs = true;
            }

            // Null goo entries are dropped before unwrapping, so Value is never read from a null
            // wrapper.
            var points = pointInputs
                .Where(p => p != null)
                .Select(p => p.Value).ToList();

            // Reached whenever no non-null point is left, for example an input holding only nulls.
            if (points == null || !points.Any())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No points in input");
                return null;
            }

            // The point output is written here during input gathering, one Rhino point per
            // non-null Tekla point, in input order.
            DA.SetDataList(ParamInfos.Point.Name, points.Select(p => GeometryHelper.GetRhinoPoint(p)));

            // All points go into one solver input, not one input per point.
            var oneInput = new PointSolverInput()
            {
                Points = points,
            };

            input.Add(oneInput);

            return input;
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.ParamPoint;
    }
}
