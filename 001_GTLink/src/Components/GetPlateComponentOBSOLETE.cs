/*
 * Reads Tekla contour plates and outputs each plate outline as a closed Rhino polyline, plus the
 * profile strings through GetPartComponentOBSOLETE. Each plate's contour points are converted to
 * Rhino points, and the polyline is closed if the contour was left open. The boundary list is
 * written first, then the part attributes.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetPlateComponentOBSOLETE : GetPartComponentOBSOLETE
    {
        public GetPlateComponentOBSOLETE() : base(ParamInfos.GetPlateComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaPlate, new Type[] { typeof(ContourPlate) });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPlate);
            pManager.AddCurveParameter(ParamInfos.Boundary.Name,
                ParamInfos.Boundary.NickName,
                ParamInfos.Boundary.Description,
                GH_ParamAccess.tree);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var curves = new List<PolylineCurve>();
            // The typed foreach casts each element to ContourPlate, so any other object type
            // throws an InvalidCastException.
            foreach (ContourPlate input in objects)
            {
                // Materialised with ToList so the first point can be appended below.
                var points = input.Contour.ContourPoints.Cast<Tekla.Structures.Geometry3d.Point>()
                    .Select(p => GeometryHelper.GetRhinoPoint(p)).ToList();

                PolylineCurve boundary = new PolylineCurve(points);

                // When user doesn't place start and end point on exactly the same place, Tekla would extend it by defualt.
                if (!boundary.IsClosed)
                {
                    points.Add(points.First());
                    boundary = new PolylineCurve(points);
                }

                curves.Add(boundary);
            }

            DA.SetDataList(ParamInfos.Boundary.Name, curves);

            SolvePartAttributes(DA, objects);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.ParamPlate;
    }
}
