using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Contour = Tekla.Structures.Model.Contour;
using ContourPoint = Tekla.Structures.Model.ContourPoint;
using FacetedBrep = Tekla.Structures.Geometry3d.FacetedBrep;
using GeometricPlane = Tekla.Structures.Geometry3d.GeometricPlane;
using ICurve = Tekla.Structures.Geometry3d.ICurve;
using Point = Tekla.Structures.Geometry3d.Point;
using Polycurve = Tekla.Structures.Geometry3d.Polycurve;
using Polygon = Tekla.Structures.Model.Polygon;
using TeklaPlane = Tekla.Structures.Model.Plane;

namespace GTLink.Tools
{
    /// <summary>
    /// Converts Grasshopper / Rhino geometry input to Tekla geometry; the counterpart of GeometryTekla2Rhino.
    /// </summary>
    static class GeometryRhino2Tekla
    {
        #region Contours, polygons and boundary points
        /// <summary>
        /// One contour per curve and per brep face of the input; the points of the input together make one contour.
        /// Arcs keep their middle point as an arc point chamfer. Orient turns each contour counterclockwise, so an open
        /// curve, which has no orientation, gives no contour then.
        /// </summary>
        public static IList<Contour> GetContours(IEnumerable<IGH_GeometricGoo> geometries, bool openLoops, int maxPointCount, decimal toleranceMm, bool orient = false)
        {
            // When orienting, open curves are dropped before their points are taken; points and
            // breps always pass. For example, a line and a closed circle give one contour.
            return GetPointLists(geometries.Where(g => !orient || !(GetCurve(g) is Curve curve) || curve.IsClosed), openLoops, maxPointCount, toleranceMm)
                .Select(points => orient ? GeometryHelper.OrientCurve(points) : points)
                .Select(points => new Contour { ContourPoints = new ArrayList(points.Select(p => p as ContourPoint ?? new ContourPoint(p, null)).ToArray()) })
                .ToList();
        }

        /// <summary>The contours of each branch.</summary>
        public static IList<IList<Contour>> GetContours(GH_Structure<IGH_GeometricGoo> geometries, bool openLoops, int maxPointCount, decimal toleranceMm, bool orient = false)
        {
            return geometries.Branches.Select(b => GetContours(b, openLoops, maxPointCount, toleranceMm, orient)).ToList();
        }

        /// <summary>Rebar polygons, made like the contours. In schema mode closed curves give each point once.</summary>
        public static IList<Polygon> GetPolygons(IEnumerable<IGH_GeometricGoo> geometries, bool schemaMode, int maxPointCount, decimal toleranceMm, bool circlesAsFullPolygons = false)
        {
            return GetPointLists(geometries, schemaMode, maxPointCount, toleranceMm, circlesAsFullPolygons)
                .Select(points => new Polygon { Points = new ArrayList(points.ToArray()) })
                .ToList();
        }

        /// <summary>The polygons of each branch.</summary>
        public static IList<IList<Polygon>> GetPolygons(GH_Structure<IGH_GeometricGoo> geometries, bool schemaMode, int maxPointCount, decimal toleranceMm, bool circlesAsFullPolygons = false)
        {
            return geometries.Branches.Select(b => GetPolygons(b, schemaMode, maxPointCount, toleranceMm, circlesAsFullPolygons)).ToList();
        }

        public static IList<IList<Point>> GetBoundaryPoints(IEnumerable<IGH_GeometricGoo> geometries, bool openLoops, int maxPointCount, decimal toleranceMm, int minimumPointCountPerCurve = 0)
        {
            return GetPointLists(geometries, openLoops, maxPointCount, toleranceMm, false, minimumPointCountPerCurve);
        }

        /// <summary>The boundary points of all the input in one list, without consecutive duplicates.</summary>
        public static IList<Point> GetMergedBoundaryPoints(IEnumerable<IGH_GeometricGoo> geometries, bool openLoops, int maxPointCount, decimal toleranceMm)
        {
            return GetBoundaryPoints(geometries, openLoops, maxPointCount, toleranceMm).SelectMany(l => l).ConsecutiveDistict().ToList();
        }

        private static IList<IList<Point>> GetPointLists(IEnumerable<IGH_GeometricGoo> geometries, bool openLoops, int maxPointCount, decimal toleranceMm,
            bool circlesAsFullPolygons = false, int minimumPointCountPerCurve = 0)
        {
            var result = new List<IList<Point>>();
            // Created at the first point only, so all loose points share one list, placed at the
            // position of the first point. Input without points adds no such list.
            List<Point> points = null;
            foreach (var geometry in geometries)
            {
                if (geometry is GH_Point point)
                {
                    // GH_Point is tested first; GetCurve also rejects points, so a point never
                    // reaches the curve branch.
                    if (points == null)
                        result.Add(points = new List<Point>());
                    points.Add(GeometryHelper.GetTeklaPoint(point.Value));
                }
                else if (GetCurve(geometry) is Curve curve)
                    result.Add(GetCurvePoints(curve, openLoops, maxPointCount, toleranceMm, circlesAsFullPolygons, minimumPointCountPerCurve));
                else if (GetBrep(geometry) is Brep brep)
                    result.AddRange(GeometryHelper.GetBrepVertices(brep, openLoops, maxPointCount, toleranceMm));
            }
            return result;
        }

        /// <summary>
        /// The vertices of a curve. The arcs of a polycurve stay arcs while the point count allows it,
        /// otherwise the curve is discretized as a whole.
        /// </summary>
        private static IList<Point> GetCurvePoints(Curve curve, bool openLoops, int maxPointCount, decimal toleranceMm, bool circlesAsFullPolygons, int minimumPointCount)
        {
            IList<Point> result = null;
            // Polylines and the circlesAsFullPolygons case skip the per-segment path and are
            // discretized as a whole below.
            if (curve is PolyCurve polyCurve && !circlesAsFullPolygons && !curve.TryGetPolyline(out _))
            {
                // Works on a copy, so RemoveNesting never changes the caller's curve.
                polyCurve = (PolyCurve)polyCurve.Duplicate();
                polyCurve.RemoveNesting();
                var points = new List<Point>();
                foreach (var segment in polyCurve.Explode())
                {
                    var segmentPoints = GeometryHelper.GetCurveVertices(segment, false, maxPointCount, toleranceMm);
                    // A segment starting where the previous one ended loses its first point. For
                    // example, segments A-B and B-C give A, B, C rather than A, B, B, C.
                    points.AddRange(points.Any() && segmentPoints[0].Equals(points.Last()) ? segmentPoints.Skip(1) : segmentPoints);
                }
                // With openLoops the repeated closing point of a closed curve is removed; at least
                // one point is kept.
                if (openLoops && curve.IsClosed && points.Count > 1 && points[0].Equals(points.Last()))
                    points.RemoveAt(points.Count - 1);
                // If the arcs' points exceed maxPointCount, this result is dropped and the whole
                // curve is discretized instead.
                if (points.Count <= maxPointCount)
                    result = points;
            }
            result = result ?? GeometryHelper.GetCurveVertices(curve, openLoops, maxPointCount, toleranceMm, circlesAsFullPolygons);

            if (result.Count < minimumPointCount)
            {
                bool closed = curve.IsClosed;
                // A closed curve divided into n segments gives n points, because the end equals
                // the start and is not repeated. An open curve needs n-1 segments to give n
                // points. For example, minimum 4 gives 4 closed or 3 open segments, each 4 points.
                curve.DivideByCount(closed ? minimumPointCount : minimumPointCount - 1, true, out Point3d[] division);
                // The start point is appended again to close the loop unless openLoops, so closed
                // output has minimum + 1 points.
                result = division.Concat(closed && !openLoops ? division.Take(1) : Enumerable.Empty<Point3d>())
                    .Select(p => GeometryHelper.GetTeklaPoint(p)).ToList();
            }
            return result;
        }
        #endregion

        #region Curves
        /// <summary>Start and end points of each curve; a point gives itself as both ends; null for anything else.</summary>
        public static IList<Tuple<Point, Point>> GetCurveEndpoints(IEnumerable<IGH_Goo> geometries)
        {
            return geometries.Select(g => GetCurveEndpoints(g)).ToList();
        }

        public static Tuple<Point, Point> GetCurveEndpoints(IGH_Goo geometry)
        {
            if (geometry is GH_Point point)
            {
                var p = GeometryHelper.GetTeklaPoint(point.Value);
                return new Tuple<Point, Point>(p, p);
            }
            var curve = GetCurve(geometry);
            return curve == null ? null : GeometryHelper.GetCurveEndPoints(curve);
        }

        /// <summary>The base curves of a lofted plate for each branch: lines, arcs and polycurves.</summary>
        public static IList<List<ICurve>> GetLoftedPlateInput(GH_Structure<IGH_GeometricGoo> geometries, int maxPointCount, decimal toleranceMm)
        {
            return geometries.Branches
                .Select(b => b.Select(g => GetCurve(g)).Where(c => c != null).Select(c => GetTeklaCurve(c, maxPointCount, toleranceMm)).ToList())
                .ToList();
        }

        /// <summary>Points, lines, circles, arcs, polycurves (also of brep face boundaries) and planes for control objects.</summary>
        public static GeometryHelper.ControlObjectInput GetControlObjectInput(IEnumerable<IGH_GeometricGoo> geometries, int maxPointCount, decimal toleranceMm)
        {
            var input = new GeometryHelper.ControlObjectInput();
            foreach (var geometry in geometries)
            {
                if (geometry is GH_Point point)
                    input.Points.Add(GeometryHelper.GetTeklaPoint(point.Value));
                else if (geometry is GH_Plane plane)
                    input.Planes.Add(GeometryHelper.GetTeklaPlane(plane.Value));
                else if (GetCurve(geometry) is Curve curve)
                {
                    var teklaCurve = GetTeklaCurve(curve, maxPointCount, toleranceMm);
                    // Lines are tested on the converted curve. Circles are tested on the Rhino
                    // curve because GetTeklaCurve turns a circle into an arc, and this order sends
                    // circles to Circles rather than Arcs.
                    if (teklaCurve is Tekla.Structures.Geometry3d.LineSegment line)
                        input.Lines.Add(line);
                    else if (curve.TryGetCircle(out Circle circle))
                        input.Circles.Add(GeometryHelper.GetTeklaCircle(circle));
                    else if (teklaCurve is Tekla.Structures.Geometry3d.Arc arc)
                        input.Arcs.Add(arc);
                    else
                        input.Polycurves.Add((Polycurve)teklaCurve);
                }
                else if (GetBrep(geometry) is Brep brep)
                    input.Polycurves.AddRange(GeometryHelper.GetBrepVertices(brep, false, maxPointCount, toleranceMm)
                        .Select(v => new Polycurve(new Tekla.Structures.Geometry3d.PolyLine(v))));
            }
            return input;
        }

        private static ICurve GetTeklaCurve(Curve curve, int maxPointCount, decimal toleranceMm)
        {
            // Order matters: a straight polyline becomes one segment from start to end, and its
            // interior vertices are dropped.
            if (curve.IsLinear())
                return GeometryHelper.GetTeklaLine(new Line(curve.PointAtStart, curve.PointAtEnd));
            if (curve.TryGetCircle(out Circle circle))
                return GeometryHelper.GetTeklaArc(circle);
            if (curve.TryGetArc(out Arc arc))
                return GeometryHelper.GetTeklaArc(arc);
            if (curve is PolyCurve polyCurve)
                return GeometryHelper.GetTeklaPolyCurve((PolyCurve)polyCurve.Duplicate(), maxPointCount, toleranceMm);
            if (curve.TryGetPolyline(out Polyline polyline))
                return new Polycurve(GeometryHelper.GetTeklaPolyline(polyline));
            return new Polycurve(new Tekla.Structures.Geometry3d.PolyLine(GeometryHelper.GetCurveVertices(curve, false, maxPointCount, toleranceMm, true)));
        }

        /// <summary>The curve of curve-like goo (curves, lines, arcs, circles, rectangles), else null.</summary>
        private static Curve GetCurve(IGH_Goo geometry)
        {
            var curve = new GH_Curve();
            return geometry != null && !(geometry is GH_Point) && curve.CastFrom(geometry) ? curve.Value : null;
        }

        /// <summary>The brep of brep-like goo (breps, surfaces), else null.</summary>
        private static Brep GetBrep(IGH_Goo geometry)
        {
            var brep = new GH_Brep();
            return geometry != null && brep.CastFrom(geometry) ? brep.Value : null;
        }
        #endregion

        #region Planes
        /// <summary>Tekla planes of the planes, as large as the X and Y size intervals when any are given.</summary>
        public static IList<TeklaPlane> GetPlanes(IList<GH_Plane> planes, IList<GH_Interval> xSizes = null, IList<GH_Interval> ySizes = null)
        {
            // Sizing applies when either list has items; the missing one then falls back to the
            // default size.
            bool sized = xSizes?.Any() == true || ySizes?.Any() == true;
            return planes.Select((p, i) => p == null ? null : sized
                    ? GeometryHelper.GetTeklaPlane(new Rectangle3d(p.Value, GetSize(xSizes, i), GetSize(ySizes, i)))
                    : GeometryHelper.GetTeklaPlane(p.Value))
                .ToList();
        }

        /// <summary>The size interval of the i-th plane; 5000 mm (the default plane size) when none is given.</summary>
        private static Interval GetSize(IList<GH_Interval> sizes, int i)
        {
            // The interval starts at 0, so the plane origin is a corner of the rectangle.
            // InvertedScale turns the 5000 mm into model units.
            return sizes?.ElementAtOrLastOrDefault(i)?.Value ?? new Interval(0, 5000 * GeometryHelper.InvertedScale);
        }

        /// <summary>The plane of a plane, or of a planar curve or surface; null when there's none.</summary>
        public static GeometricPlane GetPlane(IGH_GeometricGoo geometry)
        {
            Plane plane;
            if (geometry is GH_Plane ghPlane)
                plane = ghPlane.Value;
            else
            {
                // For a brep only the outer loop of its first face counts; trims without an edge
                // are skipped before joining.
                var curve = GetCurve(geometry) ?? GetOuterLoop(GetBrep(geometry));
                // A curve that is not planar within RhinoIsPlanarTolerance gives no plane.
                if (curve == null || !curve.TryGetPlane(out plane, GeometryHelper.RhinoIsPlanarTolerance))
                    return null;
            }
            return new GeometricPlane(GeometryHelper.GetTeklaPoint(plane.Origin), GeometryHelper.GetTeklaVector(plane.Normal));
        }

        private static Curve GetOuterLoop(Brep brep)
        {
            return brep == null || !brep.Faces.Any() ? null
                : Curve.JoinCurves(brep.Faces.First().OuterLoop.Trims.Where(t => t.Edge != null).Select(t => t.Edge)).FirstOrDefault();
        }

        /// <summary>
        /// The plane an item is placed on: a plane as it is; world axes at a point; at a curve's start with the
        /// X axis to its end (Y and Z left zero, so the item's rotation stays free); world XY when there's nothing.
        /// </summary>
        public static Plane GetItemPlane(IGH_GeometricGoo location)
        {
            if (location is GH_Plane plane)
                return plane.Value;
            if (location is GH_Point point)
                return new Plane(point.Value, Vector3d.XAxis, Vector3d.YAxis);
            var curve = GetCurve(location);
            return curve == null ? Plane.WorldXY : new Plane { Origin = curve.PointAtStart, XAxis = curve.PointAtEnd - curve.PointAtStart };
        }

        public static IList<Plane> GetItemPlanes(IEnumerable<IGH_GeometricGoo> locations)
        {
            return locations.Select(l => GetItemPlane(l)).ToList();
        }
        #endregion

        #region Faceted breps
        /// <summary>A faceted brep of a brep, surface, box, mesh or SubD; null (with a message) for anything else.</summary>
        public static FacetedBrep GetFacetedBrep(IGH_GeometricGoo geometry, out string message, MeshingParametersEx meshingParameters)
        {
            message = "";
            if (geometry == null)
                return null;
            if (geometry is GH_Mesh mesh)
                return GeometryHelper.GetTeklaFacetedBrep(mesh.Value, out message);
            if (geometry is GH_Box box)
                return GeometryHelper.GetTeklaFacetedBrep(box.Value, out message);
            // Checked by type name before the brep cast, so SubD takes its own path with the
            // meshing parameters.
            if (geometry.TypeName == "SubD")
                return GeometryHelper.GetTeklaFacetedBrepFromSubD(geometry.ScriptVariable(), out message, meshingParameters);
            var brep = GetBrep(geometry);
            if (brep != null)
                return GeometryHelper.GetTeklaFacetedBrep(brep, out message, meshingParameters);
            // The trailing space keeps concatenated messages apart.
            message = geometry.TypeName + " can't be converted to a faceted brep. ";
            return null;
        }

        /// <summary>A faceted brep (or null) and a warning for each input; output, when given, also gets each warning.</summary>
        public static List<FacetedBrep> GetFacetedBreps(IEnumerable<IGH_GeometricGoo> geometries, out List<string> warnings, MeshingParametersEx meshingParameters = null, Action<string> output = null)
        {
            var result = new List<FacetedBrep>();
            warnings = new List<string>();
            foreach (var geometry in geometries)
            {
                result.Add(GetFacetedBrep(geometry, out string warning, meshingParameters));
                // A warning is added for every input, empty on success, so warnings stay
                // index-aligned with result.
                warnings.Add(warning);
                if (!string.IsNullOrWhiteSpace(warning))
                    output?.Invoke(warning);
            }
            return result;
        }
        #endregion
    }
}
