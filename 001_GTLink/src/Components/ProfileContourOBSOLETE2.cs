/*
 * Builds Rhino curves for the cross-section of a Tekla profile string, placed on a plane taken
 * from optional input geometry. SolveInstance resolves the plane and position, then inside a try
 * block bracketed by SolvingStarted and SolvingFinished inserts a temporary beam 10000 units long
 * along the plane normal, reads its section through GetProfileContour, deletes the beam and
 * outputs outline and hole curves. GetProfileContour cuts the solid one unit in from the beam
 * start, sorts each intersection result's point lists into outline and holes, and shifts the
 * points back onto the end plane.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using PI = Tekla.Structures.Model.Position;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    public class ProfileContourOBSOLETE2 : TeklaComponentBase
    {

        public ProfileContourOBSOLETE2() : base(ParamInfos.ProfileContourComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ParamInfos.ProjectionPlane.Name, ParamInfos.ProjectionPlane.NickName, ParamInfos.ProjectionPlane.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional |= true;
            pManager.AddParameter(new PositionParam(ParamInfos.Position));
            pManager[pManager.ParamCount - 1].Optional |= true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description, GH_ParamAccess.item);
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No input is read and the model is left untouched without a Tekla connection.
            if (!IsConnectedToTekla(true))
            {
                return;
            }
            string profile_string = null;
            GH_Goo<PI> position_goo = null;
            IGH_GeometricGoo geometricGoo_plane = null;

            PI position;

            // An empty or whitespace profile string ends the solve with an error before the solver
            // service is started.
            if (!DA.GetData(ParamInfos.Profile.Name, ref profile_string) || string.IsNullOrWhiteSpace(profile_string))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile string empty");
                return;
            }
            GeometricPlane plane;
            // A plane is derived from the given geometry; when that fails the solve stops with an
            // error instead of falling back to the default.
            if (DA.GetData(ParamInfos.ProjectionPlane.Name, ref geometricGoo_plane) && geometricGoo_plane != null)
            {
                plane = GeometryRhino2Tekla.GetPlane(geometricGoo_plane);
                if (plane == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                // Without plane input the section sits at the origin and the beam runs toward
                // negative Z.
                plane = new GeometricPlane(new Point(0, 0, 0), new Vector(0,0,-1));
            }

            if (DA.GetData(ParamInfos.Position.Name, ref position_goo))
            {
                position = position_goo.Value;
            }
            else
            {
                // Default placement: top rotation, middle plane, behind depth.
                position = new PI() { Rotation = PI.RotationEnum.TOP, Plane = PI.PlaneEnum.MIDDLE, Depth = PI.DepthEnum.BEHIND };
            }

            try
            {
                // Paired with SolvingFinished in the finally block, so the finished call is made
                // even on the early return or an exception below.
                TeklaSolverService.SolvingStarted();
                var startPoint = new Point(plane.Origin);
                var endPoint = new Point(plane.Origin);
                var direction = new Vector(plane.Normal);
                // The normal is scaled to length 10000 to set the beam end; the default normal
                // (0,0,-1) gives an end point of (0,0,-10000).
                direction.Normalize(10000);
                endPoint.Translate(direction.X, direction.Y, direction.Z);

                Beam temp = new Beam(startPoint, endPoint);
                temp.Profile.ProfileString = profile_string;
                temp.Position = position;
                // The beam has to exist in the model for GetProfileContour to read its solid; it
                // is removed right after.
                temp.Insert();

                PolylineCurve outer;
                List<PolylineCurve> inner;
                GetProfileContour(temp, true, out outer, out inner);

                // A failed delete is only reported as a warning and does not stop the outputs.
                if (!temp.Delete())
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't delete temporary Tekla object");
                }

                // A null outline means no section was read; this return still runs the finally
                // block.
                if (outer == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Can't find or read the contour of the profile \"{profile_string}\".");
                    return;
                }

                DA.SetData(ParamInfos.ProfileOutline.Name, outer);
                DA.SetDataList(ParamInfos.ProfileHoles.Name, inner);
            }
            finally
            {
                // Called with a new, non-cancelled token.
                TeklaSolverService.SolvingFinished(new CancellationToken(), true, "[NO_ID]");
            }
        }

        /// <summary>
        /// fromStart selects the end the cut is taken at; SolveInstance always passes true.
        /// </summary>
        private void GetProfileContour(Beam beam, bool fromStart, out PolylineCurve outerSection, out List<PolylineCurve> innerSections)
        {
            var coords = beam.GetCoordinateSystem();
            Vector direction = new Vector(coords.AxisX);
            // Unit vector along local X, reversed for the end, so the cut point is always one unit
            // inside the beam; with the default plane the cut lands at (0,0,-1).
            direction.Normalize(fromStart ? 1 : -1);
            var start = new Point(fromStart ? beam.StartPoint : beam.EndPoint) + direction;

            // Beam local Z, which with local Y spans a cut plane perpendicular to the beam.
            var normal = coords.AxisX.Cross(coords.AxisY);

            var iPlane = start;
            // The two plane directions are offset from the cut point because IntersectAllFaces
            // expects three points.
            var iDirectionX = new Point(coords.AxisY);
            iDirectionX.Translate(iPlane.X, iPlane.Y, iPlane.Z);
            var iDirectionY = new Point(normal);
            iDirectionY.Translate(iPlane.X, iPlane.Y, iPlane.Z);

            List<Point> outerPts = new List<Point>();
            List<List<Point>> innerPts = new List<List<Point>>();


            IEnumerator TS_result = beam.GetSolid().IntersectAllFaces(iPlane, iDirectionX, iDirectionY);
            while (TS_result.MoveNext())
            {
                // i restarts for each result, so its first point list is outline and every later
                // list is a separate hole.
                IEnumerator faces = (TS_result.Current as ArrayList).GetEnumerator();
                int i = 0;
                while (faces.MoveNext())
                {
                    IEnumerator points = (faces.Current as ArrayList).GetEnumerator();
                    if (i == 0)
                    {
                        while (points.MoveNext())
                        {
                            // Moving each point back by the direction puts the contour on the
                            // plane of the beam end.
                            outerPts.Add((points.Current as Point) - direction);
                        }
                    }
                    else
                    {
                        List<Point> singleInner = new List<Point>();
                        while (points.MoveNext())
                        {
                            singleInner.Add((points.Current as Point) - direction);
                        }
                        innerPts.Add(singleInner);
                    }
                    i++;
                }
            }

            // The beam's local Y axis is passed along with the points when each outline and hole
            // curve is built.
            outerSection = outerPts.GetPolylineCurve(coords.AxisY);
            innerSections = innerPts.Select(p => p.GetPolylineCurve(coords.AxisY)).ToList();
        }


        public override GH_Exposure Exposure => (GH_Exposure)(-1);
        protected override Bitmap Icon => Properties.Resources.ExtractProfile;
    }

}
