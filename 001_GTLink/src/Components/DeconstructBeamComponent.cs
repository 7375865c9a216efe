/*
 * Reads Tekla beams and polybeams and outputs, for each input object in order, its axis as a Rhino
 * curve and its beam type as text, followed by the part attributes the base class fills in.
 * Register methods set the slot order: the base inputs follow the model-object input, and the base
 * outputs sit between the curve and beam-type outputs. SolveInstance builds both lists in
 * parallel, with null placeholders, so that item i of every output describes input object i.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;

using Point = Tekla.Structures.Geometry3d.Point;


namespace GTLink.Components
{
    public class DeconstructBeamComponent : DeconstructPartComponent
    {
        /// <summary>
        /// Turns on the deforming-attributes output in the shared part outputs.
        /// </summary>
        public override bool ShowDeformingAttributesOutput => true;

        /// <summary>
        /// Keeps the beam-type output parameter built in RegisterOutputParams.
        /// </summary>
        IGH_Param _beamTypeParam;

        public DeconstructBeamComponent() : base(Tools.ParamInfos.DeconstructBeamComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only Beam and PolyBeam are given as accepted model-object types.
            RegisterModelObjectInputParam(pManager, Tools.ParamInfos.TeklaBeamInput, typeof(Beam), typeof(PolyBeam));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Tools.ParamInfos.Curve.Name, Tools.ParamInfos.Curve.NickName, Tools.ParamInfos.Curve.Description, GH_ParamAccess.list);
            base.RegisterOutputParams(pManager);
            // Built by hand as a list-access string parameter, so it is added after the base
            // outputs and becomes the last slot.
            _beamTypeParam = new Param_String() { Name = Tools.ParamInfos.BeamType.Name, NickName = Tools.ParamInfos.BeamType.NickName, Description = Tools.ParamInfos.BeamType.Description, Access = GH_ParamAccess.list };
            pManager.AddParameter(_beamTypeParam);
        }


        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<Curve> curves = new List<Curve>();
            List<string> beamTypes = new List<string>();
            foreach (ModelObject o in objects)
            {
                // Beam is tested before PolyBeam; anything else falls to the placeholder branch.
                if (o is Beam)
                {
                    var beam = (o as Beam);
                    // A straight beam becomes a single LineCurve from StartPoint to EndPoint.
                    curves.Add(new LineCurve(Tools.GeometryHelper.GetRhinoPoint(beam.StartPoint), Tools.GeometryHelper.GetRhinoPoint(beam.EndPoint)));
                    beamTypes.Add(beam.Type.ToString());
                }
                else if (o is PolyBeam)
                {
                    var polyBeam = (o as PolyBeam);
                    // Contour points are used in contour order, so three points give a two-segment
                    // polyline.
                    List<Point> points = polyBeam.Contour.ContourPoints.Cast<Point>().ToList();
                    curves.Add(new PolylineCurve(points.Select(p => Tools.GeometryHelper.GetRhinoPoint(p))));
                    beamTypes.Add(polyBeam.Type.ToString());
                }
                else
                {
                    // Nulls keep both lists the same length as the input, in line with the
                    // attribute outputs.
                    curves.Add(null);
                    beamTypes.Add(null);
                }
            }

            DA.SetDataList(Tools.ParamInfos.Curve.Name, curves);
            DA.SetDataList(Tools.ParamInfos.BeamType.Name, beamTypes);

            // Runs after the curve and type outputs are set and reads the same object list.
            SolvePartAttributes(DA, objects);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DeconstructBeam;
    }
}
