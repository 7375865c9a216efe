/*
 * Reads geometry and part attributes from existing Tekla beams and poly-beams. Input and output
 * registration is layered: this class adds the beam-specific parameters first, then calls into
 * GetPartComponentOBSOLETE, which appends the profile output after its own base outputs.
 * SolveInstance turns each beam into a Rhino curve, writes the curve list, and then hands the same
 * objects to SolvePartAttributes for the profile strings.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetBeamComponentOBSOLETE : GetPartComponentOBSOLETE
    {
        public GetBeamComponentOBSOLETE() : base(ParamInfos.GetBeamComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both Beam and PolyBeam are accepted, which is why SolveInstance branches on the two
            // types.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaBeam, new Type[] { typeof(Beam),typeof(PolyBeam) });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBeam);
            pManager.AddCurveParameter(ParamInfos.Curve.Name, 
                ParamInfos.Curve.NickName,
                ParamInfos.Curve.Description,
                GH_ParamAccess.tree);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var curves = new List<Curve>();
            foreach (var input in objects)
            {
                // A straight beam becomes a two-point line curve from its start point to its end
                // point.
                if (input is Beam)
                {
                    Beam beam = input as Beam;

                    curves.Add(
                        new LineCurve(
                        GeometryHelper.GetRhinoPoint(beam.StartPoint),
                        GeometryHelper.GetRhinoPoint(beam.EndPoint))
                        );
                }
                else if (input is PolyBeam)
                {
                    // A poly-beam becomes a polyline through its contour points, in contour order.
                    // An object that is neither type adds no curve, so the curve list would then
                    // be shorter than the input list.
                    var polybeam = input as PolyBeam;
                    curves.Add(new
                        PolylineCurve(
                        polybeam.Contour.ContourPoints
                        .Cast<Tekla.Structures.Geometry3d.Point>().Select(p => GeometryHelper.GetRhinoPoint(p))));
                }

            }

            DA.SetDataList(ParamInfos.Curve.Name, curves);

            // Runs after the curves are set, and reads the profile from the same object list.
            SolvePartAttributes(DA, objects);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.ParamBeam;
    }
}
