/*
 * Turns a Tekla profile name into Rhino curves: one outline and a list of hole contours. They are
 * placed on a plane derived from optional geometry and offset by an optional Tekla Position.
 * SolveInstance takes one of two routes. Sketched user parametric profiles are measured by
 * inserting a temporary beam into the connected Tekla model, cutting its solid just inside the
 * start and then deleting the beam. Every other profile is read from the catalog cross section,
 * shifted and rotated in GetPositionedPolylineCurve, then mapped from world XY onto the target
 * plane. A context-menu toggle, saved with the document, sets the accuracy of the catalog read and
 * the label under the component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;
using Plane = Rhino.Geometry.Plane;
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GH_IO.Serialization;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Rhino.Geometry;

namespace GTLink.Components
{
    public class ProfileContour : TeklaComponentBase
    {

        /// <summary>
        /// Whether the catalog cross section is read with high accuracy. Only the catalog route
        /// passes it on; the temporary-beam route ignores it.
        /// </summary>
        private bool _highAccuracy;
        /// <summary>
        /// Passed to the menu item as its enabled state; the constructor sets it to true and
        /// nothing shown changes it.
        /// </summary>
        private bool _highAccuracyEnabled;
        public ProfileContour()
          : base(ParamInfos.ProfileContourComponent)
        {
            _highAccuracy = false;
            _highAccuracyEnabled = true;
            // Sets the label right away so a new component shows "Normal" before its first solve.
            SetAccuracyMessage();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // The menu item is built with the current flag as its checked state, so the tick
            // always matches _highAccuracy when the menu opens.
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.ProfileContourHighAccuracy.Name, HighAccuracyMenuItem_Clicked, _highAccuracyEnabled, _highAccuracy).ToolTipText = ParamInfos.ProfileContourHighAccuracy.Description;
        }
        private void HighAccuracyMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo record is taken before the flag flips, so undo restores the previous
            // accuracy.
            RecordUndoEvent(ParamInfos.ProfileContourHighAccuracy.Name + " Changed");
            _highAccuracy = !_highAccuracy;
            SetAccuracyMessage();
            // Expiring the solution re-runs SolveInstance so the outputs reflect the new accuracy
            // at once.
            ExpireSolution(true);
        }

        public override bool Write(GH_IWriter writer)
        {
            // The flag is written under its own save name next to the base component data, and
            // Read looks it up under the same name.
            writer.SetBoolean(ParamInfos.ProfileContourHighAccuracy.SaveName, _highAccuracy);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // TryGetBoolean leaves the field untouched when the key is absent, so files saved
            // without it open with the default of false.
            reader.TryGetBoolean(ParamInfos.ProfileContourHighAccuracy.SaveName, ref _highAccuracy);
            // After loading, the label is refreshed; without this it would keep the constructor's
            // "Normal" text.
            SetAccuracyMessage();
            return base.Read(reader);
        }
        private void SetAccuracyMessage()
        {
            if (_highAccuracy)
            {
                Message = "High Accuracy";
            }
            else
            {
                Message = "Normal";
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The profile input accepts a string and is tied to the profile catalog component
            // type.
            pManager.AddParameter(new GTLink.Types.Param_DoubleClickString(ParamInfos.Profile, 0, typeof(ProfileCatalogComponent)));

            // Accepts any geometry; GetPlaneInfo understands planes, points, lines and curves.
            pManager.AddGeometryParameter(ParamInfos.ProjectionPlane.Name, ParamInfos.ProjectionPlane.NickName, ParamInfos.ProjectionPlane.Description, 0);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new PositionParam(ParamInfos.Position, 0));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description, 0);
            // Holes are returned as a list because a profile can have zero or more inner contours.
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // Without a Tekla connection the component stops with no output; both routes need
            // Tekla, either the model or the catalog.
            if (!IsConnectedToTekla(true))
            {
                return;
            }

            string profileString = null;
            GH_Goo<Position> gH_Position = null;
            Position position = null;
            IGH_GeometricGoo gH_ProjectionPlane = null;

            // A missing, empty or whitespace-only profile stops the solve with an error before any
            // Tekla call.
            if (!DA.GetData(ParamInfos.Profile.Name, ref profileString) || string.IsNullOrWhiteSpace(profileString))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The profile string is empty");
                return;
            }

            Plane plane;
            if (DA.GetData(ParamInfos.ProjectionPlane.Name, ref gH_ProjectionPlane) && gH_ProjectionPlane != null)
            {
                // Supplied geometry is turned into a plane whose axes follow the rules in
                // GetAlignedPlane.
                plane = GetAlignedPlane(gH_ProjectionPlane);
                if (plane == new Plane())
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                // With no geometry, the profile is laid on world XY at the origin with its normal
                // pointing down along -Z.
                plane = new Plane(Plane.WorldXY.Origin, -Vector3d.ZAxis);
            }

            if (DA.GetData(ParamInfos.Position.Name, ref gH_Position))
            {
                // The component works on the clone returned by Clone, not on the incoming Value.
                position = gH_Position.Value.Clone();
            }
            else
            {
                // Default placement when no Position is connected: rotation TOP, plane MIDDLE,
                // depth BEHIND, with the object's default offsets.
                position = new Position
                {
                    Rotation = Position.RotationEnum.TOP,
                    Plane = Position.PlaneEnum.MIDDLE,
                    Depth = Position.DepthEnum.BEHIND
                };
            }



            // Sketched user parametric profiles go through a real beam in the model; every other
            // profile is read from the catalog cross section.
            if (ProfileBoundingPlanesMightBeMessedUp(profileString))
            {
                try
                {
                    // Paired with SolvingFinished in the finally block, so the finish call runs
                    // even if inserting, reading or deleting the beam throws.
                    TeklaSolverService.SolvingStarted();

                    Tekla.Structures.Geometry3d.Point startPointTekla = GeometryHelper.GetTeklaPoint(plane.Origin);
                    // Both points start at the plane origin; only the end point is moved below, so
                    // the beam runs from the origin along the plane normal.
                    Tekla.Structures.Geometry3d.Point endPointTekla = GeometryHelper.GetTeklaPoint(plane.Origin);

                    Tekla.Structures.Geometry3d.Vector vectorTekla;
                    // A zero-length normal cannot give a beam direction, so it falls back to
                    // straight down, matching the default plane.
                    if (plane.Normal.Z == 0.0 && plane.Normal.Y == 0.0 && plane.Normal.X == 0.0)
                    {
                        vectorTekla = new Tekla.Structures.Geometry3d.Vector(0.0, 0.0, -1.0);
                    }
                    else
                    {
                        vectorTekla = GeometryHelper.GetTeklaVector(plane.Normal);
                    }

                    Tekla.Structures.Geometry3d.Vector vectorTekla2 = new Tekla.Structures.Geometry3d.Vector(vectorTekla);
                    // Normalize with a length argument scales the copy to 10000 units, so the
                    // temporary beam is 10000 long in the normal's direction.
                    vectorTekla2.Normalize(10000.0);
                    endPointTekla.Translate(vectorTekla2.X, vectorTekla2.Y, vectorTekla2.Z);
                    Beam beam = new Beam(startPointTekla, endPointTekla);
                    // The profile string is converted by GetSystemProfileString, using the same
                    // Tekla-units setting as the catalog route.
                    beam.Profile.ProfileString = ProfileHelper.GetSystemProfileString(profileString, Properties.Settings.Default.UseTeklaUnitsForProfiles);
                    beam.Position = position;
                    // The beam must exist in the model before GetProfileContour can read its
                    // coordinate system and solid.
                    beam.Insert();

                    // fromStart is true, so the cut is taken one unit inside the start point and
                    // the points are moved back onto the start plane.
                    GetProfileContour(beam, true, out PolylineCurve outerSection, out List<PolylineCurve> innerSections);

                    
                    // The beam is deleted before the null check so it is removed even when no
                    // contour was found; a failed delete only warns and the outputs are still set.
                    if (!beam.Delete())
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't delete temporary Tekla object");
                    }

                    // A null outline means no usable section was read; the error return still
                    // passes through the finally block.
                    if (outerSection == null)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can't find or read the contour of the profile \"" + profileString + "\".");
                        return;
                    }

                    DA.SetData(ParamInfos.ProfileOutline.Name, outerSection);
                    DA.SetDataList(ParamInfos.ProfileHoles.Name, innerSections);
                }
                finally 
                { 
                    TeklaSolverService.SolvingFinished(); 
                }
            }
            else
            {
                // Converted once here because both the catalog lookup and the error message below
                // use the translated string.
                string translatedProfileString = ProfileHelper.GetSystemProfileString(profileString, Properties.Settings.Default.UseTeklaUnitsForProfiles);

                CrossSection crossSection = new CrossSection(translatedProfileString);
                // The accuracy flag is passed through; 0.0 and 1000.0 go to Select as given.
                if (crossSection.Select(_highAccuracy, 0.0, 1000.0))
                {
                    var contourPoints = crossSection.OuterSurfacePoints;
                    var contourHolesPoints = crossSection.InnerSurfacePoints;

                    // Despite its name, this point holds half the profile's width and height (half
                    // of max minus min in X and Y), not a centre. For example, an outline spanning
                    // X from 0 to 200 gives 100.
                    Point centerPoint = new Point(0.5 * (contourPoints.Max(p => p.X) - contourPoints.Min(p => p.X)), 0.5 * (contourPoints.Max(p => p.Y) - contourPoints.Min(p => p.Y)), 0);

                    // Outline and holes share the same half extents and position, so holes stay
                    // aligned with the outline.
                    var outerSection = GetPositionedPolylineCurve(contourPoints, centerPoint, position);

                    var innerSections = contourHolesPoints.Select(h => GetPositionedPolylineCurve(h, centerPoint, position)).ToList();

                    // Curves are built in world XY and then carried onto the target plane. With
                    // the default plane, the normal -Z flips the section to face downward.
                    var transform = Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, plane);
                    outerSection.Transform(transform);
                    innerSections.ForEach(h => { h.Transform(transform); });

                    DA.SetData(ParamInfos.ProfileOutline.Name, outerSection);
                    DA.SetDataList(ParamInfos.ProfileHoles.Name, innerSections);
                }
                else
                {
                    string message = "";
                    // Distinguishes a profile missing from the catalog from one that exists but
                    // whose cross section could not be read.
                    if (!ProfileHelper.ProfileExists(profileString, Properties.Settings.Default.UseTeklaUnitsForProfiles))
                    {
                        message += "The profile \"" + translatedProfileString + "\" does not exist.";
                        // The units hint is added only when the setting is off, since then
                        // parametric values are taken as mm.
                        if (!Properties.Settings.Default.UseTeklaUnitsForProfiles)
                        {
                            message += " If you are using parametric profiles and want to enter values for the parameters in the current Tekla units, enable 'Use Tekla Units for Profiles' in the Tekla menu in Grasshopper. Otherwise the parameter values will be assumed to be in mm.";
                        }
                    }
                    else
                    {
                        message += "Could't get the cross section of profile \"" + profileString + "\".";
                    }


                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                }
            }          
        }

        /// <summary>
        /// Builds the projection plane. If the input's plan length is under one unit, or its normal
        /// is within a tiny angle of vertical, the world X/Y axes are used. Otherwise Y is made
        /// horizontal and X lies in the vertical plane that holds the normal.
        /// </summary>
        private Plane GetAlignedPlane(IGH_GeometricGoo planeGoo)
        {
            var (plane, planeSegmentLenSqr) = GetPlaneInfo(planeGoo);

            // The squared plan length exists only for lines and curves; it is compared with 1, so
            // a segment shorter than one unit in plan counts as vertical. The cross-product test
            // catches normals almost parallel to -Z.
            if (planeSegmentLenSqr.HasValue && planeSegmentLenSqr < 1 ||
                Vector3d.CrossProduct(plane.ZAxis, -Vector3d.ZAxis).Length < 0.0002)
            {
                // Keeps the normal's up or down sense. X,Y gives a +Z normal; -X,Y gives a -Z
                // normal, and that branch also takes a normal with Z equal to 0.
                if (plane.Normal.Z > 0.0)
                {
                    return new Plane(plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
                    
                }
                else
                {
                    return new Plane(plane.Origin, -Vector3d.XAxis, Vector3d.YAxis);
                }
            }
            else
            {
                // Crossing the normal with -Z gives a horizontal Y axis. For a normal along world
                // X, this yields (0,1,0), and the next cross gives X = (0,0,-1).
                var projYAxis = Vector3d.CrossProduct(plane.ZAxis, -Vector3d.ZAxis);
                var projPlaneXAxis = Vector3d.CrossProduct(projYAxis, plane.ZAxis);

                return new Plane(plane.Origin, projPlaneXAxis, projYAxis);
            }
        }

        /// <summary>
        /// Returns the plane and, for lines and curves, the squared plan (XY) distance between the
        /// end points. Planes and points return null for that distance.
        /// </summary>
        private (Plane plane, double? planeSegmentLenSqr) GetPlaneInfo(IGH_GeometricGoo planeGoo)
        {
            if (planeGoo is GH_Plane gH_Plane)
            {
                return (gH_Plane.Value, null);
            }
            else if (planeGoo is GH_Point gH_Point)
            {
                var point = gH_Point.Value;
                // A point input becomes a plane through that point with its normal straight down,
                // like the default plane.
                var plane = new Plane(point, -Vector3d.ZAxis);
                return (plane, null);
            } 
            else if (planeGoo is GH_Line gH_Line)
            {
                var line = gH_Line.Value;              
                // For a line, the plane normal is the line direction. The profile is then placed
                // perpendicular to the line at its start.
                var plane = new Plane(line.From, line.Direction);
                
                return (plane, (line.To.X - line.From.X) * (line.To.X - line.From.X) + (line.To.Y - line.From.Y) * (line.To.Y - line.From.Y));
            }
            else if (planeGoo is GH_Curve gH_Curve)
            {
                var curve = gH_Curve.Value;               
                // For a curve, only its start point and start tangent set the plane. The rest of
                // the curve counts only through the end-point distance.
                var plane = new Plane(curve.PointAtStart, curve.TangentAtStart);

                return (plane, (curve.PointAtEnd.X - curve.PointAtStart.X) * (curve.PointAtEnd.X - curve.PointAtStart.X) + (curve.PointAtEnd.Y - curve.PointAtStart.Y) * (curve.PointAtEnd.Y - curve.PointAtStart.Y));
            }
            // Any other geometry type gives a default Plane and no distance.
            return (new Plane(), null);
        }
        /// <summary>
        /// True only when the catalog item exists and is flagged as a sketched user parametric
        /// profile. A profile with no catalog item returns false and goes the catalog route.
        /// </summary>
        private bool ProfileBoundingPlanesMightBeMessedUp(string profileString)
        {
            var profileItem = ProfileHelper.GetProfileItem(profileString, Properties.Settings.Default.UseTeklaUnitsForProfiles);
            if (profileItem != null && profileItem.IsSketchedUserParametric == true)
            {
                return true;
            }

            return false;
        }




        /// <summary>
        /// Cuts the inserted beam's solid with a plane perpendicular to its axis, one unit in from
        /// the chosen end. The first loop of each face is the outline and any further loops are
        /// holes.
        /// </summary>
        private void GetProfileContour(Beam beam, bool fromStart, out PolylineCurve outerSection, out List<PolylineCurve> innerSections)
        {
            var coords = beam.GetCoordinateSystem();
            var vec = new Tekla.Structures.Geometry3d.Vector(coords.AxisX);
            // With fromStart true, this is a unit vector along the beam axis.
            vec.Normalize(fromStart ? 1 : -1);

            // The cut point is one unit inside the beam; cutting exactly at the end face could hit
            // the end cap rather than the side faces.
            var end = new Point(fromStart ? beam.StartPoint : beam.EndPoint) + (Point)vec;

            var planeNormal = coords.AxisX.Cross(coords.AxisY);

            var endAux = end;

            // Three points define the cut plane: the cut point, the cut point moved along the
            // local Y axis, and the cut point moved along the local normal. This spans the plane
            // perpendicular to the beam axis.
            var endAux2 = new Point(coords.AxisY);
            endAux2.Translate(endAux.X, endAux.Y, endAux.Z);

            var endAux3 = new Point(planeNormal);
            endAux3.Translate(endAux.X, endAux.Y, endAux.Z);

            List<Point> outerPoints = new List<Point>();
            List<List<Point>> innerPoints = new List<List<Point>>();

            var intersections = beam.GetSolid().IntersectAllFaces(endAux, endAux2, endAux3);
            while (intersections.MoveNext())
            {
                var inter = (ArrayList)intersections.Current;
                var outerFaces = inter.GetEnumerator();

                // The index restarts for every intersection result. Index 0 feeds the outline, so
                // outline points from all results are collected into one list.
                int faceIndex = 0;
                while (outerFaces.MoveNext())
                {
                    var outerEdges = (ArrayList)outerFaces.Current;
                    var outerEdgesEnum = outerEdges.GetEnumerator();
                    if (faceIndex == 0)
                    {
                        while (outerEdgesEnum.MoveNext())
                        {
                            var edge = (Point)outerEdgesEnum.Current;
                            // Each point is moved back by the one-unit offset so the contour lies
                            // on the beam's start plane.
                            outerPoints.Add(edge - vec);
                        }
                    }
                    else
                    {
                        var innerPointsForEdge = new List<Point>();
                        while (outerEdgesEnum.MoveNext())
                        {
                            var edge = (Point)outerEdgesEnum.Current;
                            innerPointsForEdge.Add(edge - vec);
                        }
                        // Each later loop becomes a separate hole list, in the order the
                        // intersection returns them.
                        innerPoints.Add(innerPointsForEdge);
                    }

                    faceIndex++;
                }
            }

            // The beam's local Y axis is passed to the polyline conversion along with the points.
            outerSection = GeometryTekla2Rhino.GetPolylineCurve(outerPoints, coords.AxisY);
            innerSections = innerPoints.Select(h => GeometryTekla2Rhino.GetPolylineCurve(h, coords.AxisY)).ToList();
        }


        /// <summary>
        /// Moves each catalog point by a shift chosen from the Position's rotation, plane and depth
        /// settings, swaps and negates the axes, then turns the curve about the world Z axis.
        /// </summary>
        private PolylineCurve GetPositionedPolylineCurve(List<Point> contourPoints, Point centerPoint, Position position)
        {
            double moveX = 0;
            double moveY = 0;
            double rotationOffset = 0;

            // The passed point holds half extents. When it is null, half extents are recomputed
            // from the contour itself.
            double profileSizeX = centerPoint != null ? centerPoint.X : 0.5 * (contourPoints.Max(p => p.X) - contourPoints.Min(p => p.X));
            double profileSizeY = centerPoint != null ? centerPoint.Y : 0.5 * (contourPoints.Max(p => p.Y) - contourPoints.Min(p => p.Y));

            // Each rotation case maps the plane and depth settings onto the two section axes with
            // its own signs. MIDDLE uses only the offset, while LEFT/RIGHT or FRONT/BEHIND add
            // half the profile size.
            if (position.Rotation == Position.RotationEnum.FRONT)
            {

                moveX = position.Depth == Position.DepthEnum.FRONT ? profileSizeX + position.DepthOffset
                    : (position.Depth == Position.DepthEnum.BEHIND ? -profileSizeX - position.DepthOffset : position.DepthOffset);

                moveY = position.Plane == Position.PlaneEnum.LEFT ? profileSizeY + position.PlaneOffset
                    : (position.Plane == Position.PlaneEnum.RIGHT ? -profileSizeY - position.PlaneOffset : position.PlaneOffset);

                rotationOffset = position.RotationOffset - 90.0;
            }
            else if (position.Rotation == Position.RotationEnum.TOP)
            {
                // With the default Position (TOP, MIDDLE, BEHIND, zero offsets) and a half height
                // of 150, moveX is 0 and moveY is -150. A point (x, y) then maps to (150 - y, -x).
                moveX = position.Plane == Position.PlaneEnum.LEFT ? -profileSizeX - position.PlaneOffset
                    : (position.Plane == Position.PlaneEnum.RIGHT ? profileSizeX + position.PlaneOffset : -position.PlaneOffset);

                moveY = position.Depth == Position.DepthEnum.FRONT ? profileSizeY + position.DepthOffset
                    : (position.Depth == Position.DepthEnum.BEHIND ? -profileSizeY - position.DepthOffset : position.DepthOffset);

                // Offsets for the four rotations step by 90 degrees: FRONT -90, TOP 0, BACK +90,
                // and any other value +180, each added to the Position's own rotation offset.
                rotationOffset = position.RotationOffset + 0;
            }
            else if (position.Rotation == Position.RotationEnum.BACK)
            {
                moveX = position.Depth == Position.DepthEnum.FRONT ? -profileSizeX - position.DepthOffset
                    : (position.Depth == Position.DepthEnum.BEHIND ? profileSizeX + position.DepthOffset : -position.DepthOffset);

                moveY = position.Plane == Position.PlaneEnum.LEFT ? -profileSizeY - position.PlaneOffset
                    : (position.Plane == Position.PlaneEnum.RIGHT ? profileSizeY + position.PlaneOffset : -position.PlaneOffset);

                rotationOffset = position.RotationOffset + 90.0;
            }
            else
            {
                moveX = position.Plane == Position.PlaneEnum.LEFT ? profileSizeX + position.PlaneOffset
                    : (position.Plane == Position.PlaneEnum.RIGHT ? -profileSizeX - position.PlaneOffset : position.PlaneOffset);

                moveY = position.Depth == Position.DepthEnum.FRONT ? -profileSizeY - position.DepthOffset
                    : (position.Depth == Position.DepthEnum.BEHIND ? profileSizeY + position.DepthOffset : -position.DepthOffset);

                rotationOffset = position.RotationOffset + 180.0;
            }

            // Each point becomes (-(y + moveY), -(x + moveX)), swapping the section axes and
            // negating both, before any rotation.
            var curve = GeometryTekla2Rhino.GetPolylineCurve(contourPoints.Select(p => new Point(-(p.Y + moveY), -(p.X + moveX), p.Z)).ToList());           
            // The turn is applied about the world origin after the shift, so the profile swings
            // around the placement point.
            curve.Rotate(rotationOffset * Math.PI / 180.0, Vector3d.ZAxis, Point3d.Origin);

            return curve;
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Places the component in the fourth exposure group of its toolbar tab.
                return GH_Exposure.quarternary;
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ExtractProfile;
            }
        }

    }
}
