/*
 * Two hidden components that turn a Tekla profile string into planar Rhino curves: one outer
 * outline plus a list of hole contours. Both take an optional projection geometry and an optional
 * Position, and default to a plane at the origin facing -Z and a TOP/MIDDLE/BEHIND position.
 * ProfileContourOBSOLETE3 inserts a temporary beam along the plane normal, slices its solid near
 * the start and deletes it again. ProfileContourOBSOLETE4 instead reads the catalog cross-section
 * points, offsets and rotates them per the Position, and maps them from world XY onto a plane
 * aligned with the input.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Rhino.Geometry;
using System;
using Plane = Rhino.Geometry.Plane;

namespace GTLink.Components
{
    /// <summary>
    /// Gets the contour by building real model geometry, so it needs a live Tekla model and changes
    /// it for the duration of the solve.
    /// </summary>
    public class ProfileContourOBSOLETE3 : TeklaComponentBase
    {
        public ProfileContourOBSOLETE3()
          : base(ParamInfos.ProfileContourComponent)
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ParamInfos.ProjectionPlane.Name, ParamInfos.ProjectionPlane.NickName, ParamInfos.ProjectionPlane.Description, GH_ParamAccess.item); pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new Types.PositionParam(ParamInfos.Position, GH_ParamAccess.item)); pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description, GH_ParamAccess.item);
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stops without output or message of its own when there is no Tekla connection; the
            // argument's effect is defined in the base class.
            if (!IsConnectedToTekla(true)) return;

            string profileString = null;
            if (!DA.GetData(ParamInfos.Profile.Name, ref profileString) || string.IsNullOrWhiteSpace(profileString))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile string empty");
                return;
            }

            GH_Goo<Position> positionGoo = null;

            Position position = null;

            IGH_GeometricGoo planeGoo = null;

            Tekla.Structures.Geometry3d.GeometricPlane plane = null;
            // Only a supplied, non-null geometry is converted; a conversion that yields no plane
            // is an error rather than a fall back to the default.
            if (DA.GetData(ParamInfos.ProjectionPlane.Name, ref planeGoo) && planeGoo != null)
            {
                plane = GeometryRhino2Tekla.GetPlane(planeGoo);
                if (plane == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                plane = new Tekla.Structures.Geometry3d.GeometricPlane(new Tekla.Structures.Geometry3d.Point(0, 0, 0), new Tekla.Structures.Geometry3d.Vector(0, 0, -1));
            }

            if (DA.GetData(ParamInfos.Position.Name, ref positionGoo))
            {
                // Clones the input so the beam receives its own Position object instead of the
                // instance held by the input goo.
                position = positionGoo.Value.Clone();
            }
            else
            {
                position = new Position() { Rotation = Position.RotationEnum.TOP, Plane = Position.PlaneEnum.MIDDLE, Depth = Position.DepthEnum.BEHIND };
            }

            try
            {
                // SolvingStarted and SolvingFinished are paired through try/finally, so
                // SolvingFinished runs even if inserting or reading the beam throws.
                TeklaSolverService.SolvingStarted();

                Tekla.Structures.Geometry3d.Point start = new Tekla.Structures.Geometry3d.Point(plane.Origin);
                Tekla.Structures.Geometry3d.Point end = new Tekla.Structures.Geometry3d.Point(plane.Origin);
                // A zero normal falls back to -Z. The normal is then scaled to length 10000, so
                // the beam runs 10000 units from the plane origin along it.
                Vector n = new Vector(plane.Normal.Z != 0 || plane.Normal.Y != 0 || plane.Normal.X != 0 ? plane.Normal : new Vector(0, 0, -1));
                n.Normalize(10000);
                end.Translate(n.X, n.Y, n.Z);

                Beam beam = new Beam(start, end);

                beam.Profile.ProfileString = profileString;
                beam.Position = position;
                // The contour is read from the solid of this inserted beam, so the insert must
                // happen before GetProfileContour.
                beam.Insert();

                PolylineCurve outerSection; List<PolylineCurve> innerSections;
                GetProfileContour(beam, true, out outerSection, out innerSections);

                // The beam is deleted before the null check, so the temporary object is removed
                // even when no contour was found. A failed delete is only a warning and the
                // outputs are still set.
                if (!beam.Delete()) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Couldn't delete temporary Tekla object");
                if (outerSection == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Can't find or read the contour of the profile \"{profileString}\".");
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

        /// <summary>
        /// Slices the beam's solid with a plane perpendicular to its local X axis, one unit inside
        /// the chosen end. For each intersection result, the first point list is taken as the outer
        /// contour and any later lists as holes. All points are shifted back by that unit onto the
        /// end plane before being converted to polylines using the beam's Y axis.
        /// </summary>
        private void GetProfileContour(Beam beam, bool fromStart, out PolylineCurve outerSection, out List<PolylineCurve> innerSections)
        {
            var coords = beam.GetCoordinateSystem();
            var moveX = new Vector(coords.AxisX);
            // From the start the cut moves 1 unit toward the end; from the end it moves -1, which
            // also points inward.
            moveX.Normalize(fromStart ? 1 : -1);
            var lineOrigin = new Tekla.Structures.Geometry3d.Point((fromStart ? beam.StartPoint : beam.EndPoint)) + moveX;
            // AxisX × AxisY gives the local Z axis, so the plane through p1 spanned by Y and Z is
            // perpendicular to the beam axis.
            var normal = coords.AxisX.Cross(coords.AxisY);
            var p1 = lineOrigin;
            // p2 = p1 + AxisY and p3 = p1 + local Z; these three points define the cutting plane
            // for IntersectAllFaces.
            var p2 = new Tekla.Structures.Geometry3d.Point(coords.AxisY); p2.Translate(p1.X, p1.Y, p1.Z);
            var p3 = new Tekla.Structures.Geometry3d.Point(normal); p3.Translate(p1.X, p1.Y, p1.Z);
            List<Tekla.Structures.Geometry3d.Point> res = new List<Tekla.Structures.Geometry3d.Point>();
            List<List<Tekla.Structures.Geometry3d.Point>> resInner = new List<List<Tekla.Structures.Geometry3d.Point>>();
            var resEnum = beam.GetSolid().IntersectAllFaces(p1, p2, p3);
            while (resEnum.MoveNext())
            {
                // Each enumerated item is an ArrayList of point lists. Because index resets for
                // every item, the first list of each item is added to the same outer point list.
                var pointsListList = resEnum.Current as System.Collections.ArrayList;
                var pointsListListEnum = pointsListList.GetEnumerator();
                int index = 0;
                while (pointsListListEnum.MoveNext())
                {
                    var pointsList = pointsListListEnum.Current as System.Collections.ArrayList;
                    var pointsListEnum = pointsList.GetEnumerator();
                    if (index == 0)
                    {
                        while (pointsListEnum.MoveNext())
                        {
                            // Subtracting moveX undoes the one-unit inward shift, placing the
                            // contour on the beam's end plane.
                            res.Add((pointsListEnum.Current as Tekla.Structures.Geometry3d.Point) - moveX);
                        }
                    }
                    else
                    {
                        List<Tekla.Structures.Geometry3d.Point> resInnerSection = new List<Tekla.Structures.Geometry3d.Point>();
                        while (pointsListEnum.MoveNext())
                        {
                            resInnerSection.Add((pointsListEnum.Current as Tekla.Structures.Geometry3d.Point) - moveX);
                        }
                        resInner.Add(resInnerSection);
                    }
                    index++;
                }
            }

            outerSection = GeometryTekla2Rhino.GetPolylineCurve(res, coords.AxisY);
            innerSections = resInner.Select(i => GeometryTekla2Rhino.GetPolylineCurve(i, coords.AxisY)).ToList();
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ExtractProfile; }
        }
    }


    /// <summary>
    /// Builds the contour from catalog cross-section data instead of a temporary model object, and
    /// still requires a Tekla connection.
    /// </summary>
    public class ProfileContourOBSOLETE4 : TeklaComponentBase
    {
        public ProfileContourOBSOLETE4()
          : base(ParamInfos.ProfileContourComponent)
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Profile.Name, ParamInfos.Profile.NickName, ParamInfos.Profile.Description, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ParamInfos.ProjectionPlane.Name, ParamInfos.ProjectionPlane.NickName, ParamInfos.ProjectionPlane.Description, GH_ParamAccess.item); pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new Types.PositionParam(ParamInfos.Position, GH_ParamAccess.item)); pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.ProfileOutline.Name, ParamInfos.ProfileOutline.NickName, ParamInfos.ProfileOutline.Description, GH_ParamAccess.item);
            pManager.AddCurveParameter(ParamInfos.ProfileHoles.Name, ParamInfos.ProfileHoles.NickName, ParamInfos.ProfileHoles.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!IsConnectedToTekla(true)) return;


            string profileString = null;
            if (!DA.GetData(ParamInfos.Profile.Name, ref profileString) || string.IsNullOrWhiteSpace(profileString))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile string empty");
                return;
            }

            GH_Goo<Position> positionGoo = null;

            Position position = null;

            IGH_GeometricGoo planeGoo = null;

            Plane plane;
            if (DA.GetData(ParamInfos.ProjectionPlane.Name, ref planeGoo) && planeGoo != null)
            {
                plane = GetPlane(planeGoo);
                // GetPlane returns default(Plane) for unsupported geometry, so that value serves
                // as the failure signal here.
                if (plane == default(Plane))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to determine the plane of the provided geometry");
                    return;
                }
            }
            else
            {
                plane = new Plane(Point3d.Origin, -Vector3d.ZAxis);
            }

            if (DA.GetData(ParamInfos.Position.Name, ref positionGoo))
            {
                position = positionGoo.Value.Clone();
            }
            else
            {
                position = new Position() { Rotation = Position.RotationEnum.TOP, Plane = Position.PlaneEnum.MIDDLE, Depth = Position.DepthEnum.BEHIND };
            }

            // The profile string is upper-cased before the catalog lookup. If Select fails, only
            // an error is reported and no outputs are set.
            var c = new CrossSection(profileString.ToUpperInvariant());
            if (c.Select(0, 1000))
            {
                var outerPoints = c.OuterSurfacePoints;
                var innerPoints = c.InnerSurfacePoints;
                // The center holds half the outline's width and height rather than a midpoint. For
                // example, X from -50 to 50 and Y from -150 to 150 gives (50, 150, 0). Holes reuse
                // this outer center, so they stay aligned with the outline.
                var center = new Tekla.Structures.Geometry3d.Point(0.5 * (outerPoints.Max(p => p.X) - outerPoints.Min(p => p.X)), 0.5 * (outerPoints.Max(p => p.Y) - outerPoints.Min(p => p.Y)), 0);
                var outer = GetPositionedPolylineCurve(outerPoints, center, position);
                var inner = innerPoints.Select(h => GetPositionedPolylineCurve(h, center, position)).ToList();

                // The curves are built in world XY, so a PlaneToPlane transform from WorldXY to
                // the aligned plane places them on the projection plane.
                var p1 = GetAlignedPlane(plane);
                Transform transform = Transform.PlaneToPlane(Plane.WorldXY, p1);

                outer.Transform(transform);
                // Every hole uses the same transform as the outline, which keeps their relative
                // placement.
                inner.ForEach(h => h.Transform(transform));
                DA.SetData(ParamInfos.ProfileOutline.Name, outer);
                DA.SetDataList(ParamInfos.ProfileHoles.Name, inner);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The profile doesn't seem to exist.");
            }
        }

        /// <summary>
        /// A plane is used as given. A point gives a plane at that point facing -Z. A line gives a
        /// plane at its start with its direction as normal. A curve gives a plane at its start with
        /// its start tangent as normal. Any other geometry yields default(Plane).
        /// </summary>
        private Plane GetPlane(IGH_GeometricGoo planeGoo)
        {
            if (planeGoo is Grasshopper.Kernel.Types.GH_Plane)
            {
                return (planeGoo as Grasshopper.Kernel.Types.GH_Plane).Value;
            }
            else if (planeGoo is Grasshopper.Kernel.Types.GH_Point)
            {
                var p = (planeGoo as Grasshopper.Kernel.Types.GH_Point).Value;
                return new Plane(p, -Vector3d.ZAxis);
            }
            else if (planeGoo is Grasshopper.Kernel.Types.GH_Line)
            {
                var line = (planeGoo as Grasshopper.Kernel.Types.GH_Line).Value;
                return new Plane(line.From, line.Direction);
            }
            else if (planeGoo is Grasshopper.Kernel.Types.GH_Curve)
            {
                var curve = (planeGoo as Grasshopper.Kernel.Types.GH_Curve).Value;
                return new Plane(curve.PointAtStart, curve.TangentAtStart);
            }
            else return default(Plane);
        }

        private Plane GetAlignedPlane(Plane plane)
        {
            // The cross product of the plane normal with -Z is near zero only when the normal is
            // parallel to world Z; 0.0002 is the length threshold.
            var test = Vector3d.CrossProduct(plane.ZAxis, -Vector3d.ZAxis);
            if (test.Length > 0.0002)
            {
                // Makes the plane's Y axis horizontal while keeping its normal. For a normal of
                // (1,0,0): test is (0,1,0), newXAxis is (0,0,-1), and newXAxis × test gives back
                // (1,0,0).
                var newXAxis = Vector3d.CrossProduct(test, plane.ZAxis);
                return new Plane(plane.Origin, newXAxis, test);
            }
            else
            {
                // When the normal is parallel to world Z, the plane is rebuilt with world X and Y
                // axes, so its normal is +Z. This also applies to the default -Z plane.
                return new Plane(plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
            }
        }

        /// <summary>
        /// Rotation chooses which of Depth and Plane shifts the local X and Y and with what sign;
        /// each shift is the half extent plus the matching offset. Rotation also sets a base angle
        /// of -90, 0, 90 or 180 degrees that is added to RotationOffset. The points are then
        /// swapped and negated into Rhino coordinates and rotated about world Z at the origin.
        /// </summary>
        private PolylineCurve GetPositionedPolylineCurve(List<Tekla.Structures.Geometry3d.Point> contourPoints, Tekla.Structures.Geometry3d.Point centerPoint, Position position)
        {
            double moveX = 0.0;
            double moveY = 0.0;
            double angle = 0.0;
            // With a null center, half extents come from these points. Both calls in SolveInstance
            // pass a center, so that branch is not taken there.
            double centerDiffX = centerPoint != null ? centerPoint.X : 0.5 * (contourPoints.Max(p => p.X) - contourPoints.Min(p => p.X));
            double centerDiffY = centerPoint != null ? centerPoint.Y : 0.5 * (contourPoints.Max(p => p.Y) - contourPoints.Min(p => p.Y));

            if (position.Rotation == Position.RotationEnum.FRONT)
            {
                moveX = position.Depth == Position.DepthEnum.FRONT ? centerDiffX + position.DepthOffset : position.Depth == Position.DepthEnum.BEHIND ? -centerDiffX - position.DepthOffset : position.DepthOffset;
                moveY = position.Plane == Position.PlaneEnum.LEFT ? centerDiffY + position.PlaneOffset : position.Plane == Position.PlaneEnum.RIGHT ? -centerDiffY - position.PlaneOffset : position.PlaneOffset;
                angle = position.RotationOffset - 90;
            }
            else if (position.Rotation == Position.RotationEnum.TOP)
            {
                // For TOP/MIDDLE/BEHIND with zero offsets and a center of (50, 150), moveX is 0
                // and moveY is -150. This maps the corner (50, 150) to (0, -50) before rotation.
                moveX = position.Plane == Position.PlaneEnum.LEFT ? -centerDiffX - position.PlaneOffset : position.Plane == Position.PlaneEnum.RIGHT ? centerDiffX + position.PlaneOffset : -position.PlaneOffset;
                moveY = position.Depth == Position.DepthEnum.FRONT ? centerDiffY + position.DepthOffset : position.Depth == Position.DepthEnum.BEHIND ? -centerDiffY - position.DepthOffset : position.DepthOffset;
                angle = position.RotationOffset + 0;
            }
            else if (position.Rotation == Position.RotationEnum.BACK)
            {
                moveX = position.Depth == Position.DepthEnum.FRONT ? -centerDiffX - position.DepthOffset : position.Depth == Position.DepthEnum.BEHIND ? centerDiffX + position.DepthOffset : -position.DepthOffset;
                moveY = position.Plane == Position.PlaneEnum.LEFT ? -centerDiffY - position.PlaneOffset : position.Plane == Position.PlaneEnum.RIGHT ? centerDiffY + position.PlaneOffset : -position.PlaneOffset;
                angle = position.RotationOffset + 90;
            }
            else
            {
                moveX = position.Plane == Position.PlaneEnum.LEFT ? centerDiffX + position.PlaneOffset : position.Plane == Position.PlaneEnum.RIGHT ? -centerDiffX - position.PlaneOffset : position.PlaneOffset;
                moveY = position.Depth == Position.DepthEnum.FRONT ? -centerDiffY - position.DepthOffset : position.Depth == Position.DepthEnum.BEHIND ? centerDiffY + position.DepthOffset : -position.DepthOffset;
                angle = position.RotationOffset + 180;
            }

            // Each point (x, y) becomes (-(y + moveY), -(x + moveX)), which swaps the axes and
            // negates both; Z is kept.
            var polylineCurve = GeometryTekla2Rhino.GetPolylineCurve(contourPoints.Select(p => new Tekla.Structures.Geometry3d.Point(-(p.Y + moveY), -(p.X + moveX), p.Z)));
            // The angle is in degrees and is converted to radians for Rotate.
            polylineCurve.Rotate(angle * Math.PI / 180, Vector3d.ZAxis, Point3d.Origin);
            return polylineCurve;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ExtractProfile; }
        }
    }
}
