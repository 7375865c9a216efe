/*
 * Converts geometry between Rhino (Grasshopper) and Tekla Structures models, scaling coordinates
 * by a shared factor that maps Rhino model units to Tekla millimetres. The static constructor
 * computes that factor and subscribes to Rhino document events and the Tekla model-load event, so
 * Scale, InvertedScale and the Rhino planarity tolerance are refreshed whenever units may change;
 * when the factor changes on a Rhino event, a new Grasshopper solution is requested. Conversion
 * methods read those properties at call time, so their results depend on the current document
 * units. Curves become Tekla point lists whose chamfers mark arc points and discretization
 * vertices. Tekla solids and faceted breps are rebuilt face by face as Rhino breps or meshes,
 * while Rhino breps, SubDs, boxes and meshes go to Tekla as faceted breps, with a warning string
 * describing problems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace GTLink.Tools
{
    /// <summary>
    /// All state is static, so every caller in the process shares one scale and one set of unit
    /// names.
    /// </summary>
    internal static class GeometryHelper
    {
        // Tekla's default curve to polyline tolerance in mm.
        public static readonly decimal DefaultCurveToPolylineToleranceMm = 0.6M;

        // Scale factor to convert from Rhino units to Tekla mm. E.g. m to mm is 1000.
        public static double Scale { get; private set; }
        /// <summary>
        /// Reciprocal of Scale, used to turn Tekla millimetres back into Rhino units; in a metre
        /// document Scale is 1000 and this is 0.001.
        /// </summary>
        public static double InvertedScale { get; private set; }
        /// <summary>
        /// Tolerance in Rhino units equal to 0.1 mm, used for planarity tests, brep joins and quad
        /// triangulation; 0.0001 in a metre document.
        /// </summary>
        public static double RhinoIsPlanarTolerance { get; private set; }
        /// <summary>
        /// Set by SetScale from the Rhino document's unit name (full and abbreviated forms), or to
        /// "?" when no Rhino document is available.
        /// </summary>
        public static string CurrentRhinoUnitSystemName { get; private set; }
        public static string CurrentRhinoUnitSystemNameAbbreviated { get; private set; }
        public static string CurrentTeklaUnitSystemName { get; private set; }

        // Gridline service would not allow very small differences in levels.
        // Tekla uses mm units so this 5mm tolerance should be ok.
        public static double TeklaGridLevelTolerance = 5;


        /// <summary>
        /// Runs once, before the first use of any member. The scale is computed first so
        /// conversions work even if event hookup fails; each registration block swallows every
        /// exception, so a missing Rhino or Tekla environment leaves the class usable with whatever
        /// scale that first call produced.
        /// </summary>
        static GeometryHelper()
        {
            SetScale();
            try
            {
                RhinoDoc.NewDocument += RhinoDoc_NewDocument;
                RhinoDoc.EndOpenDocument += RhinoDoc_EndOpenDocument;
                RhinoDoc.DocumentPropertiesChanged += RhinoDoc_DocumentPropertiesChanged;
                RhinoApp.AppSettingsChanged += RhinoApp_AppSettingsChanged;
            }
            catch
            {
            }

            try
            {
                // The Events object raises ModelLoad only after Register is called, so the handler
                // is attached before registering.
                Tekla.Structures.Model.Events events = new Tekla.Structures.Model.Events();
                events.ModelLoad += TeklaEvents_ModelLoad;
                events.Register();
            }
            catch { }
        }

        /// <summary>
        /// The result of SetScale is ignored here, so a Tekla model load does not request a new
        /// Grasshopper solution even when the factor changes.
        /// </summary>
        private static void TeklaEvents_ModelLoad()
        {
            SetScale();
        }

        /// <summary>
        /// A new document may use other units; the scale is recomputed from the event's document
        /// and only an actual change triggers UserCommands.NewSolution(true).
        /// </summary>
        private static void RhinoDoc_NewDocument(Object sender, DocumentEventArgs e)
        {
            if (SetScale(e.Document))
            {
                UserCommands.NewSolution(true);
            }
        }

        /// <summary>
        /// Same as for a new document: an opened file may bring different units, and a solution is
        /// requested only when the factor changes.
        /// </summary>
        private static void RhinoDoc_EndOpenDocument(Object sender, DocumentOpenEventArgs e)
        {
            if (SetScale(e.Document))
            {
                UserCommands.NewSolution(true);
            }
        }

        /// <summary>
        /// Document properties include the model unit system, so a unit change lands here.
        /// </summary>
        private static void RhinoDoc_DocumentPropertiesChanged(Object sender, DocumentEventArgs e)
        {
            if (SetScale(e.Document))
            {
                UserCommands.NewSolution(true);
            };
        }

        /// <summary>
        /// Application settings events carry no document, so the active document is used instead.
        /// </summary>
        private static void RhinoApp_AppSettingsChanged(Object sender, EventArgs e)
        {
            if (SetScale(RhinoDoc.ActiveDoc))
            {
                UserCommands.NewSolution(true);
            };
        }

        /// <summary>
        /// Computes the Rhino-unit-to-millimetre factor and returns true only when it differs from
        /// the stored Scale, in which case Scale, InvertedScale and RhinoIsPlanarTolerance are
        /// updated together. Scale starts at 0, so the first call reports a change for any non-zero
        /// factor. The comparison is exact, so only a different value triggers the dependent
        /// updates.
        /// </summary>
        private static bool SetScale(RhinoDoc document = null)
        {
            // A null argument falls back to the active document; if that is null too, the factor
            // comes from Tekla's settings instead.
            document = document ?? RhinoDoc.ActiveDoc;
            double scale;
            if (document != null)
            {
                CurrentRhinoUnitSystemName = document.GetUnitSystemName(true, false, false, false);
                CurrentRhinoUnitSystemNameAbbreviated = document.GetUnitSystemName(true, false, false, true);

                // GetCustomUnitSystem returns metres per custom unit, so multiplying by 1000 gives
                // millimetres per unit; a custom unit of 0.3048 m yields Scale 304.8.
                if (document.ModelUnitSystem == UnitSystem.CustomUnits)
                {
                    document.GetCustomUnitSystem(true, out _, out double ratio);
                    scale = ratio * 1000;
                }
                else
                {
                    // Standard units use Rhino's scale table: Meters gives 1000, Inches gives
                    // 25.4.
                    scale = RhinoMath.UnitScale(document.ModelUnitSystem, UnitSystem.Millimeters);
                }
            }
            else
            {
                CurrentRhinoUnitSystemName = "?";
                CurrentRhinoUnitSystemNameAbbreviated = "?";

                // Without a Rhino document the Tekla distance_unit setting decides; the stored
                // object is cast to UnitType, and an unknown value or a missing setting falls back
                // to 1, treating Rhino units as millimetres.
                if (Tekla.Structures.Datatype.Settings.TryGetValue("distance_unit", out object value))
                {
                    switch ((Tekla.Structures.Datatype.Distance.UnitType)value)
                    {
                        case Tekla.Structures.Datatype.Distance.UnitType.Millimeter: scale = 1; break;
                        case Tekla.Structures.Datatype.Distance.UnitType.Centimeter: scale = 10; break;
                        case Tekla.Structures.Datatype.Distance.UnitType.Meter: scale = 1000; break;
                        case Tekla.Structures.Datatype.Distance.UnitType.Inch: scale = 25.4; break;
                        case Tekla.Structures.Datatype.Distance.UnitType.Foot: scale = 304.8; break;
                        // Survey units differ slightly from international ones, hence the longer
                        // factors.
                        case Tekla.Structures.Datatype.Distance.UnitType.SurveyInch: scale = 25.4000508001016; break;
                        case Tekla.Structures.Datatype.Distance.UnitType.SurveyFoot: scale = 304.8006096012192; break;
                        default: scale = 1; break;
                    }
                }
                else scale = 1;
            }

            // Worked case for metres: scale 1000 gives InvertedScale 0.001 and
            // RhinoIsPlanarTolerance 0.1 × 0.001 = 0.0001 m, i.e. 0.1 mm.
            if (scale != Scale)
            {
                Scale = scale;
                InvertedScale = 1 / scale;
                RhinoIsPlanarTolerance = 0.1 * InvertedScale;
                return true;
            }

            return false;
        }

        #region Point / Vector
        /// <summary>
        /// Multiplies each coordinate by Scale: in a metre document (1, 2, 3) becomes (1000, 2000,
        /// 3000) mm. GetRhinoPoint applies InvertedScale, so a point sent one way and back returns
        /// up to floating rounding.
        /// </summary>
        public static Tekla.Structures.Geometry3d.Point GetTeklaPoint(this Rhino.Geometry.Point3d point)
        {
            return new Tekla.Structures.Geometry3d.Point(point.X * Scale, point.Y * Scale, point.Z * Scale);
        }

        public static Rhino.Geometry.Point3d GetRhinoPoint(this Tekla.Structures.Geometry3d.Point point)
        {
            // Tekla might return Tekla.Structures.Geometry3d.Point or Tekla.Structures.Model.ContourPoint.
            return new Rhino.Geometry.Point3d(point.X * InvertedScale, point.Y * InvertedScale, point.Z * InvertedScale);
        }

        /// <summary>
        /// Vectors are scaled like points, so their length changes with units; a unit Rhino vector
        /// becomes Scale mm long, and callers that need unit length normalize afterwards.
        /// </summary>
        public static Tekla.Structures.Geometry3d.Vector GetTeklaVector(Rhino.Geometry.Vector3d vector)
        {
            return new Tekla.Structures.Geometry3d.Vector(vector.X * Scale, vector.Y * Scale, vector.Z * Scale);
        }

        /// <summary>
        /// Treats the point as a position vector from the origin, scaled to millimetres.
        /// </summary>
        public static Tekla.Structures.Geometry3d.Vector GetTeklaVector(Rhino.Geometry.Point3d point)
        {
            return new Tekla.Structures.Geometry3d.Vector(point.X * Scale, point.Y * Scale, point.Z * Scale);
        }

        /// <summary>
        /// Treats a Tekla point as a position vector, converted back to Rhino units.
        /// </summary>
        public static Rhino.Geometry.Vector3d GetRhinoVector(Tekla.Structures.Geometry3d.Point point)
        {
            return new Rhino.Geometry.Vector3d(point.X * InvertedScale, point.Y * InvertedScale, point.Z * InvertedScale);
        }

        public static Rhino.Geometry.Vector3d GetRhinoVector(Tekla.Structures.Geometry3d.Vector vector)
        {
            return new Rhino.Geometry.Vector3d(vector.X * InvertedScale, vector.Y * InvertedScale, vector.Z * InvertedScale);
        }

        /// <summary>
        /// Single-precision variant; scaling is done in double and only the result is cast to
        /// float.
        /// </summary>
        public static Rhino.Geometry.Vector3f GetRhinoVector3f(Tekla.Structures.Geometry3d.Vector vector)
        {
            return new Rhino.Geometry.Vector3f((float)(vector.X * InvertedScale), (float)(vector.Y * InvertedScale), (float)(vector.Z * InvertedScale));
        }
        #endregion


        #region Curve
        #region Line
        /// <summary>
        /// Both endpoints are converted separately, so the Tekla segment has the same direction as
        /// the Rhino line.
        /// </summary>
        public static Tekla.Structures.Geometry3d.LineSegment GetTeklaLine(Rhino.Geometry.Line line)
        {
            return new Tekla.Structures.Geometry3d.LineSegment(GeometryHelper.GetTeklaPoint(line.From), GeometryHelper.GetTeklaPoint(line.To));
        }

        public static Rhino.Geometry.Line GetRhinoLine(this Tekla.Structures.Geometry3d.LineSegment line)
        {
            return new Rhino.Geometry.Line(GeometryHelper.GetRhinoPoint(line.StartPoint), GeometryHelper.GetRhinoPoint(line.EndPoint));
        }
        #endregion

        #region PolyLine
        /// <summary>
        /// Each vertex is scaled and the order is kept, so a closed Rhino polyline's repeated last
        /// point also appears in the Tekla polyline.
        /// </summary>
        public static Tekla.Structures.Geometry3d.PolyLine GetTeklaPolyline(Rhino.Geometry.Polyline polyline)
        {
            return new Tekla.Structures.Geometry3d.PolyLine(polyline.Select(p => GetTeklaPoint(p)));
        }

        /// <summary>
        /// ToPolyline gives the four corners plus a repeated first corner, so the Tekla polyline is
        /// closed.
        /// </summary>
        public static Tekla.Structures.Geometry3d.PolyLine GetTeklaPolyline(Rhino.Geometry.Rectangle3d rectangle)
        {
            return new Tekla.Structures.Geometry3d.PolyLine(rectangle.ToPolyline().Select(p => GetTeklaPoint(p)));
        }

        /// <summary>
        /// Tekla stores polyline points in an untyped list, hence the Cast before converting.
        /// </summary>
        public static Rhino.Geometry.Polyline GetRhinoPolyline(this Tekla.Structures.Geometry3d.PolyLine polyline)
        {
            return new Rhino.Geometry.Polyline(polyline.Points.Cast<Tekla.Structures.Geometry3d.Point>().Select(p => GetRhinoPoint(p)));
        }

        /// <summary>
        /// Only coordinates survive; chamfers on the contour points, such as arc points, become
        /// plain corners in the Rhino polyline.
        /// </summary>
        public static Rhino.Geometry.Polyline GetRhinoPolyline(this Tekla.Structures.Model.Contour contour)
        {
            return new Rhino.Geometry.Polyline(contour.ContourPoints.Cast<Tekla.Structures.Model.ContourPoint>().Select(p => GetRhinoPoint(p)));
        }

        /// <summary>
        /// Returns a lazy sequence that rereads the contour each time it is enumerated, unlike
        /// GetRhinoPolyline which builds a Polyline at once.
        /// </summary>
        public static IEnumerable<Rhino.Geometry.Point3d> GetRhinoPolygonPoints(this Tekla.Structures.Model.Contour contour)
        {
            return contour.ContourPoints.Cast<Tekla.Structures.Model.ContourPoint>().Select(p => GetRhinoPoint(p));
        }
        #endregion

        #region Circle
        /// <summary>
        /// Describes a circle by three Tekla points: the center, a point on the circle whose
        /// distance from the center is the radius, and a point off the center along the normal that
        /// fixes the plane. GetTeklaCircle writes this layout and GetRhinoCircle reads the same
        /// layout back from a ControlCircle's Point1, Point2 and Point3.
        /// </summary>
        public class TeklaCircle
        {
            public Tekla.Structures.Geometry3d.Point Center;
            public Tekla.Structures.Geometry3d.Point PointOnCircle;
            public Tekla.Structures.Geometry3d.Point PointOnNormal;

        }

        /// <summary>
        /// The point on the circle is taken at parameter 0 and the normal point sits one Rhino unit
        /// from the center, which is Scale mm away in Tekla, e.g. 1000 mm in a metre document.
        /// </summary>
        public static TeklaCircle GetTeklaCircle(Rhino.Geometry.Circle circle)
        {
            Rhino.Geometry.Point3d center = circle.Center;
            Rhino.Geometry.Point3d pointOnCircle = circle.PointAt(0);
            Rhino.Geometry.Point3d pointOnNormal = circle.Center + circle.Normal;

            return new TeklaCircle()
            {
                Center = GeometryHelper.GetTeklaPoint(center),
                PointOnCircle = GeometryHelper.GetTeklaPoint(pointOnCircle),
                PointOnNormal = GeometryHelper.GetTeklaPoint(pointOnNormal)
            };
        }

        /// <summary>
        /// The radius is the converted center-to-Point2 distance; Point3 minus the center only
        /// gives the plane normal, so its length does not matter. Example: Point1 (0,0,0) and
        /// Point2 (500,0,0) mm in a metre document give radius 0.5.
        /// </summary>
        public static Rhino.Geometry.Circle GetRhinoCircle(this Tekla.Structures.Model.ControlCircle circle)
        {
            Rhino.Geometry.Point3d center = GetRhinoPoint(circle.Point1);
            Rhino.Geometry.Point3d pointOnCircle = GetRhinoPoint(circle.Point2);
            Rhino.Geometry.Point3d pointOnNormal = GetRhinoPoint(circle.Point3);

            double radius = new Rhino.Geometry.Vector3d(pointOnCircle - center).Length;

            return new Rhino.Geometry.Circle(new Rhino.Geometry.Plane(center, new Rhino.Geometry.Vector3d(pointOnNormal - center)), radius);
        }
        #endregion

        #region Arc
        public static Tekla.Structures.Geometry3d.Arc GetTeklaArc(Rhino.Geometry.Arc arc)
        {
            // A full circle has equal start and end points, and two coincident points plus a
            // middle one do not fix a circle, so circles take the center/normal overload.
            if (arc.IsCircle) return GetTeklaArc(new Rhino.Geometry.Circle(arc));

            Tekla.Structures.Geometry3d.Point start = GeometryHelper.GetTeklaPoint(arc.StartPoint);
            Tekla.Structures.Geometry3d.Point middle = GeometryHelper.GetTeklaPoint(arc.MidPoint);
            Tekla.Structures.Geometry3d.Point end = GeometryHelper.GetTeklaPoint(arc.EndPoint);

            // The Tekla constructor takes the middle point last: start, end, then middle.
            return new Tekla.Structures.Geometry3d.Arc(start, end, middle);
        }

        public static Tekla.Structures.Geometry3d.Arc GetTeklaArc(Rhino.Geometry.Circle circle)
        {
            Rhino.Geometry.Point3d center = circle.Center;
            Rhino.Geometry.Point3d pointOnCircle = circle.PointAt(0);
            Rhino.Geometry.Vector3d normal = circle.Normal;

            // Describes the full circle by center, start point at parameter 0, scaled normal and a
            // sweep of 2π radians.
            return new Tekla.Structures.Geometry3d.Arc(GetTeklaPoint(center), GetTeklaPoint(pointOnCircle), GetTeklaVector(normal), 2 * Math.PI);
        }

        /// <summary>
        /// Builds Rhino's three-point arc from Tekla's start, middle and end points.
        /// </summary>
        public static Rhino.Geometry.Arc GetRhinoArc(this Tekla.Structures.Geometry3d.Arc arc)
        {
            return new Rhino.Geometry.Arc(
                GeometryHelper.GetRhinoPoint(arc.StartPoint),
                GeometryHelper.GetRhinoPoint(arc.ArcMiddlePoint),
                GeometryHelper.GetRhinoPoint(arc.EndPoint));
        }
        #endregion

        #region Polycurve
        /// <summary>
        /// Converts a Rhino polycurve segment by segment through a Tekla builder. Arcs become Tekla
        /// arcs, single-segment polylines become line segments, longer polylines become nested
        /// Tekla polycurves, and any other segment is discretized with GetCurveVertices using
        /// maxVertexCount and toleranceMm. RemoveNesting flattens the caller's polycurve in place
        /// before exploding it.
        /// </summary>
        public static Tekla.Structures.Geometry3d.Polycurve GetTeklaPolyCurve(Rhino.Geometry.PolyCurve polyCurve, int maxVertexCount, decimal toleranceMm)
        {
            polyCurve.RemoveNesting();
            var builder = new Tekla.Structures.Geometry3d.PolycurveGeometryBuilder();

            foreach (var curve in polyCurve.Explode())
            {
                if (curve.TryGetArc(out Rhino.Geometry.Arc arc))
                {
                    builder.Append(GetTeklaArc(arc));
                }
                else if (curve.TryGetPolyline(out Rhino.Geometry.Polyline polyline))
                {
                    if (polyline.SegmentCount == 1)
                    {
                        builder.Append(GetTeklaLine(polyline.SegmentAt(0)));
                    }
                    else
                    {
                        builder.Append(new Tekla.Structures.Geometry3d.Polycurve(GetTeklaPolyline(polyline)));
                    }
                }
                else builder.Append(new Tekla.Structures.Geometry3d.Polycurve(
                    new Tekla.Structures.Geometry3d.PolyLine(GeometryHelper.GetCurveVertices(curve, false, maxVertexCount, toleranceMm))));
            }

            return builder.GetPolycurve();
        }


        /// <summary>
        /// Walks the Tekla polycurve in order; arcs are rebuilt from three points, line segments
        /// directly, and nested polycurves by recursion. Segments of any other type are not
        /// appended.
        /// </summary>
        public static Rhino.Geometry.PolyCurve GetRhinoPolyCurve(this Tekla.Structures.Geometry3d.Polycurve polyCurve)
        {
            Rhino.Geometry.PolyCurve result = new Rhino.Geometry.PolyCurve();

            foreach (var curve in polyCurve)
            {
                if (curve is Tekla.Structures.Geometry3d.Arc)
                {
                    Tekla.Structures.Geometry3d.Arc arc = curve as Tekla.Structures.Geometry3d.Arc;
                    result.Append(new Rhino.Geometry.Arc(GetRhinoPoint(arc.StartPoint), GetRhinoPoint(arc.ArcMiddlePoint), GetRhinoPoint(arc.EndPoint)));
                }
                else if (curve is Tekla.Structures.Geometry3d.LineSegment)
                {
                    Tekla.Structures.Geometry3d.LineSegment line = curve as Tekla.Structures.Geometry3d.LineSegment;
                    result.Append(new Rhino.Geometry.Line(GetRhinoPoint(line.StartPoint), GetRhinoPoint(line.EndPoint)));
                }
                else if (curve is Tekla.Structures.Geometry3d.Polycurve)
                {
                    Tekla.Structures.Geometry3d.Polycurve pc = curve as Tekla.Structures.Geometry3d.Polycurve;
                    result.Append(GetRhinoPolyCurve(pc));
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Returns false as soon as an arc appears at any nesting depth; line segments and nested
        /// arc-free polycurves pass, and an empty polycurve gives true.
        /// </summary>
        public static bool IsPolyLine(this Tekla.Structures.Geometry3d.Polycurve polyCurve)
        {
            foreach (var curve in polyCurve)
            {
                if (curve is Tekla.Structures.Geometry3d.Arc) return false;
                else if (!(curve is Tekla.Structures.Geometry3d.LineSegment)
                    && curve is Tekla.Structures.Geometry3d.Polycurve
                    && !IsPolyLine(curve as Tekla.Structures.Geometry3d.Polycurve)) return false;
            }
            return true;
        }

        /// <summary>
        /// Takes each segment's start point plus the last segment's end point, so n segments give n
        /// + 1 points; a closed square of four lines gives five points with first and last equal.
        /// Arcs contribute only their start points. Last throws on an empty polycurve.
        /// </summary>
        public static IEnumerable<Tekla.Structures.Geometry3d.Point> GetPolylinePoints(this Tekla.Structures.Geometry3d.Polycurve polyCurve)
        {
            var result = polyCurve.Select(c => c.StartPoint).ToList();
            result.Add(polyCurve.Last().EndPoint);
            return result;
        }
        #endregion

        #region Plane
        /// <summary>
        /// Builds a Tekla model plane whose origin is scaled to millimetres while the axes are
        /// given a fixed length of sizemm millimetres, independent of Scale; with the default, a
        /// unit axis (1, 0, 0) becomes AxisX (5000, 0, 0).
        /// </summary>
        public static Tekla.Structures.Model.Plane GetTeklaPlane(Rhino.Geometry.Plane plane, double sizemm = 5000)
        {
            plane.XAxis.Unitize();
            plane.YAxis.Unitize();

            double size = sizemm;
            Tekla.Structures.Geometry3d.Vector axisX = new Tekla.Structures.Geometry3d.Vector(plane.XAxis.X * size, plane.XAxis.Y * size, plane.XAxis.Z * size);
            Tekla.Structures.Geometry3d.Vector axisY = new Tekla.Structures.Geometry3d.Vector(plane.YAxis.X * size, plane.YAxis.Y * size, plane.YAxis.Z * size);

            return new Tekla.Structures.Model.Plane
            {
                Origin = GetTeklaPoint(plane.Origin),
                AxisX = axisX,
                AxisY = axisY
            };
        }

        /// <summary>
        /// RecenterPlane(0) moves the plane origin to corner 0, so origin and axes describe the
        /// rectangle itself. The axes are stretched to the width and height and then scaled, so a 2
        /// × 3 m rectangle in a metre document gives AxisX 2000 mm and AxisY 3000 mm long. The
        /// rectangle is a struct copy, so the caller's value is unchanged.
        /// </summary>
        public static Tekla.Structures.Model.Plane GetTeklaPlane(Rhino.Geometry.Rectangle3d rectangle)
        {
            rectangle.RecenterPlane(0);
            Rhino.Geometry.Point3d origin = rectangle.Plane.Origin;
            Rhino.Geometry.Vector3d xAxis = rectangle.Plane.XAxis;
            Rhino.Geometry.Vector3d yAxis = rectangle.Plane.YAxis;
            xAxis.Unitize();
            yAxis.Unitize();
            xAxis *= rectangle.Width;
            yAxis *= rectangle.Height;

            return new Tekla.Structures.Model.Plane
            {
                Origin = GetTeklaPoint(origin),
                AxisX = GetTeklaVector(xAxis),
                AxisY = GetTeklaVector(yAxis)
            };
        }

        /// <summary>
        /// With rotateY, Y × X = −(X × Y) replaces the Y axis, so the Tekla AxisY points opposite
        /// the plane normal; otherwise the plane's own Y is used. Axes are scaled by Scale and are
        /// not unit length.
        /// </summary>
        public static Tekla.Structures.Geometry3d.CoordinateSystem GetTeklaCoordinateSystem(this Rhino.Geometry.Plane plane, bool rotateY = false)
        {
            Tekla.Structures.Geometry3d.Point origin = GetTeklaPoint(plane.Origin);
            Tekla.Structures.Geometry3d.Vector axisX = GetTeklaVector(plane.XAxis);
            Tekla.Structures.Geometry3d.Vector axisY = GetTeklaVector(rotateY ? Rhino.Geometry.Vector3d.CrossProduct(plane.YAxis, plane.XAxis) : plane.YAxis);

            return new Tekla.Structures.Geometry3d.CoordinateSystem(origin, axisX, axisY);
        }

        /// <summary>
        /// Only origin and normal are taken; Rhino picks the in-plane axes itself, so Tekla's X and
        /// Y directions are not carried over.
        /// </summary>
        public static Rhino.Geometry.Plane GetRhinoPlane(this Tekla.Structures.Geometry3d.GeometricPlane plane)
        {
            return new Rhino.Geometry.Plane(GetRhinoPoint(plane.Origin), GetRhinoVector(plane.Normal));
        }

        /// <summary>
        /// The Rhino constructor uses only the directions of AxisX and AxisY, so long Tekla axes
        /// such as the 5000 mm ones from GetTeklaPlane still give a unit frame.
        /// </summary>
        public static Rhino.Geometry.Plane GetRhinoPlane(this Tekla.Structures.Model.Plane plane)
        {
            return new Rhino.Geometry.Plane(GetRhinoPoint(plane.Origin), GetRhinoVector(plane.AxisX), GetRhinoVector(plane.AxisY));
        }

        /// <summary>
        /// With rotateY, AxisY × AxisX, the reverse of the Tekla system's normal, is used as the
        /// Rhino Y direction.
        /// </summary>
        public static Rhino.Geometry.Plane GetRhinoPlane(this Tekla.Structures.Geometry3d.CoordinateSystem coordSys, bool rotateY = false)
        {
            Rhino.Geometry.Point3d origin = GetRhinoPoint(coordSys.Origin);
            Rhino.Geometry.Vector3d axisX = GetRhinoVector(coordSys.AxisX);
            Rhino.Geometry.Vector3d axisY = GetRhinoVector(rotateY ? Tekla.Structures.Geometry3d.Vector.Cross(coordSys.AxisY, coordSys.AxisX) : coordSys.AxisY);

            return new Rhino.Geometry.Plane(origin, axisX, axisY);
        }
        #endregion


        #region Discretization
        /// <summary>
        /// Endpoint pairs in Tekla millimetres; for arcs and general curves only the ends are kept,
        /// not the shape.
        /// </summary>
        public static Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point> GetLineEndPoints(Rhino.Geometry.Line line)
        {
            return new Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point>(GetTeklaPoint(line.From), GetTeklaPoint(line.To));
        }

        public static Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point> GetArcEndPoints(Rhino.Geometry.Arc arc)
        {
            return new Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point>(GetTeklaPoint(arc.StartPoint), GetTeklaPoint(arc.EndPoint));
        }

        public static Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point> GetCurveEndPoints(Rhino.Geometry.Curve curve)
        {
            return new Tuple<Tekla.Structures.Geometry3d.Point, Tekla.Structures.Geometry3d.Point>(GetTeklaPoint(curve.PointAtStart), GetTeklaPoint(curve.PointAtEnd));
        }

        /// <summary>
        /// Flags named after the circlesAsFullPolygons and getArcsWithTangents parameters of
        /// GetCurveVertices, plus a rounded-chamfer flag.
        /// </summary>
        public class DiscretizationOptions
        {
            public bool circlesAsFullPolygons = false;
            public bool getArcsWithTangents = false;
            public bool getArcsAsRoundedChamfers = false;
        }

        /// <summary>
        /// A line needs no discretization: the two scaled endpoints are the whole result.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetLineVertices(Rhino.Geometry.Line line)
        {
            return new Tekla.Structures.Geometry3d.Point[]
            {
                GetTeklaPoint(line.From),
                GetTeklaPoint(line.To)
            };
        }
        /// <summary>
        /// Unless asFullPolygons is set, returns three contour points: start and end without a
        /// chamfer and the midpoint with an arc-point chamfer, which lets a Tekla polygon carry the
        /// arc through three points. With asFullPolygons the arc goes to GetCurveVertices as NURBS
        /// with circlesAsFullPolygons true, which skips arc detection and discretizes it into
        /// straight segments.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetArcVertices (Rhino.Geometry.Arc arc, int maxVertexCount, decimal toleranceMm, bool asFullPolygons)
        {
            if (asFullPolygons) return GetCurveVertices(arc.ToNurbsCurve(), false, maxVertexCount, toleranceMm, asFullPolygons);

            Tekla.Structures.Model.ContourPoint start = new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(arc.StartPoint), GetNoChamfer());
            Tekla.Structures.Model.ContourPoint middle = new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(arc.MidPoint), GetArcPointChamfer(arc.Radius));
            Tekla.Structures.Model.ContourPoint end = new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(arc.EndPoint), GetNoChamfer());

            // work-around: If start and end are the same, Tekla will only create a circle.
            // Need to make end slightly different from startpoint to create valid geometry.
            if (start.Equals(end))
            {
                // The offset direction is the start-to-middle chord crossed with the arc normal,
                // so it lies in the arc plane; normalized to length 1 in Tekla units, it moves the
                // end point 1 mm.
                Tekla.Structures.Geometry3d.Vector normal = GetTeklaVector(arc.Plane.ZAxis);
                Tekla.Structures.Geometry3d.Vector centerVec = new Tekla.Structures.Geometry3d.Vector(middle - start);
                Tekla.Structures.Geometry3d.Vector offsetDir = centerVec.Cross(normal);
                offsetDir.Normalize(1);

                end.Translate(offsetDir.X, offsetDir.Y, offsetDir.Z);
            }

            return new Tekla.Structures.Model.ContourPoint[] { start, middle, end };
        }

        /// <summary>
        /// Converts Rhino circle to Tekla "points" object, which is used to create Tekla polygons and slabs with arc segments from points.
        /// </summary>
        /// <param name="circle"></param>
        /// <param name="asFullPolygons"></param>
        /// <returns></returns>
        public static IList<Tekla.Structures.Geometry3d.Point> GetCircleVertices(Rhino.Geometry.Circle circle, bool openLoops, int maxVertexCount, decimal toleranceMm, bool asFullPolygons)
        {
            // Full polygons are obtained by discretizing the NURBS form of the circle, honouring
            // maxVertexCount and toleranceMm.
            if (asFullPolygons) return GetCurveVertices(circle.ToNurbsCurve(), openLoops, maxVertexCount, toleranceMm, asFullPolygons);

            // TangentAt(t) is the unit tangent, which equals the radial direction at t + π/2, so
            // center + radius × tangent at 3π/2, π/6 and 5π/6 lands on the circle at angles 0,
            // 2π/3 and 4π/3: three points 120° apart, each with an arc-point chamfer.
            var result = new List<Tekla.Structures.Model.ContourPoint>
            {
                new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(circle.Center + circle.Radius * circle.TangentAt(3 * Math.PI/2)), GetArcPointChamfer(circle.Radius)),
                new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(circle.Center + circle.Radius * circle.TangentAt(Math.PI/6))   , GetArcPointChamfer(circle.Radius)),
                new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(circle.Center + circle.Radius * circle.TangentAt(5 * Math.PI/6)), GetArcPointChamfer(circle.Radius)),
            };
            // For closed loops a fourth point repeats the first point and its chamfer, so the loop
            // ends where it began.
            if (!openLoops)
                result.Add(new Tekla.Structures.Model.ContourPoint(result[0], result[0].Chamfer));

            return result.ToArray();
        }

        /// <summary>
        /// Ellipses have no arc form, so they always go through general discretization.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetEllipseVertices(Rhino.Geometry.Ellipse ellipse, bool openLoops, int maxVertexCount = 99, decimal toleranceMm = 0.6M)
        {
            return GetCurveVertices(ellipse.ToNurbsCurve(), openLoops, maxVertexCount, toleranceMm);
        }

        /// <summary>
        /// Corners are taken in order 0 to 3; for closed loops a copy of corner 0 is appended,
        /// giving five points.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetRectangleVertices(Rhino.Geometry.Rectangle3d rectangle, bool openLoops)
        {
            var result = new List<Tekla.Structures.Geometry3d.Point>();
            for (int i = 0; i < 4; i++) result.Add(GetTeklaPoint(rectangle.Corner(i)));
            if (!openLoops) result.Add(new Tekla.Structures.Geometry3d.Point(result[0]));
            return result;
        }

        /// <summary>
        /// A Tekla point that also carries a tangent and a chamfer; methods returning point lists
        /// hand it out as a plain Point, so callers must cast to read the extra fields.
        /// </summary>
        public class CurveVertex : Tekla.Structures.Geometry3d.Point
        {
            public Tekla.Structures.Geometry3d.Vector Tangent;
            public Tekla.Structures.Model.Chamfer Chamfer;

            public CurveVertex(Tekla.Structures.Geometry3d.Point point, Tekla.Structures.Model.Chamfer chamfer, Tekla.Structures.Geometry3d.Vector tangent = null)
                : base(point)
            {
                Tangent = tangent;
                Chamfer = chamfer;
            }
        }

        /// <summary>
        /// Same as GetCurveVertices, but circles and arcs come back as CurveVertex arrays with
        /// tangents.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetCurveVerticesAndTangents(Rhino.Geometry.Curve curve, bool openLoops, int maxVertexCount = 99, decimal toleranceMm = 0.6M, bool circlesAsFullPolygons = false)
        {

            bool getArcsWithTangents = true;

            return GetCurveVertices(curve, openLoops, maxVertexCount, toleranceMm, circlesAsFullPolygons, getArcsWithTangents);
        }

        /// <summary>
        /// Converts any Rhino curve to a Tekla point list, trying in order: circle, arc (both only
        /// when circlesAsFullPolygons is false), polyline, straight line, and finally adaptive
        /// discretization. Circles and arcs return from their own helpers; polylines and
        /// discretized curves share the open-loop trimming at the end.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetCurveVertices(Rhino.Geometry.Curve curve, bool openLoops, int maxVertexCount = 99, decimal toleranceMm = 0.6M, bool circlesAsFullPolygons = false, bool getArcsWithTangents = false)
        {
            // polygon with arcs does not create proper dstv, so convert to polygon unless specifically asked.
            if (!circlesAsFullPolygons)
            {
                if (curve.TryGetCircle(out Rhino.Geometry.Circle circle, 0))
                {
                    if (getArcsWithTangents)
                        return GetCircleVerticesAndTangents(circle);
                    else
                        return GetCircleVertices(circle, openLoops, maxVertexCount, toleranceMm, circlesAsFullPolygons);
                }
                else if (curve.TryGetArc(out Rhino.Geometry.Arc arc, 0))
                {
                    if (getArcsWithTangents)
                        return GetArcVerticesAndTangents(arc);
                    else
                        return GetArcVertices(arc, maxVertexCount, toleranceMm, circlesAsFullPolygons);
                }
            }

            // PolyLines: Convert directly
            List<Tekla.Structures.Geometry3d.Point> result = null;
            // A maxVertexCount of exactly 99 (the default) lets polylines keep up to 999 points; a
            // 150-point polyline is kept as is by default, but with maxVertexCount 100 it is
            // resampled by DivideByCount(99), giving 100 points spaced evenly along the curve
            // including both ends.
            if (curve.TryGetPolyline(out Rhino.Geometry.Polyline polyline))
            {
                if (polyline.Count <= maxVertexCount || (maxVertexCount == 99 && polyline.Count <= 999))
                    result = polyline.Select(p => GetTeklaPoint(p)).ToList();
                else
                {
                    curve.DivideByCount(maxVertexCount - 1, true, out Rhino.Geometry.Point3d[] points);
                    result = points.Select(p => GetTeklaPoint(p)).ToList();
                }
            }
            // Lines: no discretization
            else if (curve.IsLinear())
            {
                // Returns early with just the two ends, so the open-loop trimming below never
                // applies to straight curves.
                return new Tekla.Structures.Geometry3d.Point[] { GetTeklaPoint(curve.PointAtStart), GetTeklaPoint(curve.PointAtEnd) };
            }

            #region Discretize
            // Reached only when nothing above produced a result: smooth or kinked free-form
            // curves, and arcs or circles when circlesAsFullPolygons is set.
            if (result == null)
            {
                // find discontinuities
                List<double> discoParams = new List<double>();
                double startPar = curve.Domain.T0;
                double endPar = curve.Domain.T1;
                // Each found discontinuity becomes the new search start, so the loop collects
                // every C1 kink from the start of the domain onward and stops when none remains; a
                // smooth curve gives an empty list.
                while (curve.GetNextDiscontinuity(Continuity.C1_locus_continuous, startPar, endPar, out double t))
                {
                    discoParams.Add(t);
                    startPar = t;
                }
                List<Rhino.Geometry.Point3d> discoPoints = discoParams.Select(p => curve.PointAt(p)).ToList();

                // The millimetre tolerance is turned into Rhino units and loosened by 1.6 on each
                // pass: 0.6, 0.96, 1.536, 2.46 mm and so on, until the polyline fits
                // maxVertexCount or the tolerance reaches the 10000 mm cap. The last polyline is
                // used even if it still has too many points.
                double tolerance = (double)toleranceMm;
                tolerance *= InvertedScale;

                double maximumTolerance = 10000;
                maximumTolerance *= InvertedScale;

                PolylineCurve polylineCrv;
                do
                {
                    // All limits except the deviation tolerance are 0, which ToPolyline treats as
                    // unset, and the final true keeps the curve's start point as the first vertex.
                    polylineCrv = curve.ToPolyline(0, 0, 0, 0, 0, tolerance, 0, 0, true);
                    tolerance *= 1.6;
                }
                while (polylineCrv.PointCount > maxVertexCount && tolerance < maximumTolerance);

                // include discontinuity points for maximum adherence to original curve
                tolerance = 1 * InvertedScale;
                // Points within 1 mm of a discontinuity stay plain Points, keeping real kinks as
                // ordinary corners; every other vertex becomes a ContourPoint with the chamfer
                // from GetHiddenEdge.
                result = polylineCrv.ToPolyline()
                    .Select(p =>
                    {
                        if (!discoPoints.Any(d => d.EpsilonEquals(p, tolerance)))
                        {
                            return new Tekla.Structures.Model.ContourPoint(GetTeklaPoint(p), GetHiddenEdge());
                        }
                        else return GetTeklaPoint(p);
                    }).ToList();
            }
            #endregion

            // For open loops, a closing point equal to the first one is dropped, so closed curves
            // come back without the duplicate.
            if (openLoops && result[0].Equals(result[result.Count - 1]))
                result.RemoveAt(result.Count - 1);

            return result;
        }

        /// <summary>
        /// Only the first face is used; other faces of the brep are ignored.
        /// </summary>
        public static IList<Tekla.Structures.Geometry3d.Point> GetSurfaceVertices(Rhino.Geometry.Brep surface, bool openLoops, int maxVertexCount = 99, decimal toleranceMm = 0.6M)
        {
            return GetFaceVertices(surface.Faces.First(), openLoops, maxVertexCount, toleranceMm);
        }

        /// <summary>
        /// Returns one point list per face, in the brep's face order.
        /// </summary>
        public static IList<IList<Tekla.Structures.Geometry3d.Point>> GetBrepVertices(Rhino.Geometry.Brep brep, bool openLoops, int maxVertexCount = 99, decimal toleranceMm = 0.6M)
        {
            return brep.Faces.Select(f => GetFaceVertices(f, openLoops, maxVertexCount, toleranceMm)).ToList();
        }

        /// <summary>
        /// Joins the edges of the outer loop, skipping trims without an edge, and uses the first
        /// joined curve. Reversing it for reversed faces makes the vertex order follow the face's
        /// orientation rather than the underlying surface's.
        /// </summary>
        private static IList<Tekla.Structures.Geometry3d.Point> GetFaceVertices(BrepFace face, bool openLoops, int maxVertexCount, decimal toleranceMm)
        {
            Rhino.Geometry.Curve careCurve = Rhino.Geometry.Curve.JoinCurves(face.OuterLoop.Trims.Where(t => t.Edge != null).Select(t => t.Edge).ToList())[0];
            if (face.OrientationIsReversed) careCurve.Reverse();
            return GetCurveVertices(careCurve, openLoops, maxVertexCount, toleranceMm);
        }

        /// <summary>
        /// Holds converted Tekla objects sorted by kind; Count totals all six lists and treats any
        /// list set to null as empty.
        /// </summary>
        public class ControlObjectInput
        {
            public List<Tekla.Structures.Geometry3d.Point> Points = new List<Tekla.Structures.Geometry3d.Point>();
            public List<Tekla.Structures.Geometry3d.LineSegment> Lines = new List<Tekla.Structures.Geometry3d.LineSegment>();
            public List<TeklaCircle> Circles = new List<TeklaCircle>();
            public List<Tekla.Structures.Geometry3d.Arc> Arcs = new List<Tekla.Structures.Geometry3d.Arc>();
            public List<Tekla.Structures.Geometry3d.Polycurve> Polycurves = new List<Tekla.Structures.Geometry3d.Polycurve>();
            public List<Tekla.Structures.Model.Plane> Planes = new List<Tekla.Structures.Model.Plane>();

            public int Count() => (Points?.Count ?? 0)
                + (Lines?.Count ?? 0)
                + (Circles?.Count ?? 0)
                + (Arcs?.Count ?? 0)
                + (Polycurves?.Count ?? 0)
                + (Planes?.Count ?? 0);
        }

        /// <summary>
        /// Returns start, middle and end as CurveVertex, with the middle tangent taken at the mean
        /// of the start and end angles. Tangents are scaled to Tekla units and then normalized, so
        /// each has length 1 in millimetres.
        /// </summary>
        public static CurveVertex[] GetArcVerticesAndTangents(Rhino.Geometry.Arc arc)
        {
            Tekla.Structures.Geometry3d.Point start = GeometryHelper.GetTeklaPoint(arc.StartPoint);
            Tekla.Structures.Geometry3d.Point middle = GeometryHelper.GetTeklaPoint(arc.MidPoint);
            Tekla.Structures.Geometry3d.Point end = GeometryHelper.GetTeklaPoint(arc.EndPoint);
            Tekla.Structures.Geometry3d.Vector startTangent = GeometryHelper.GetTeklaVector(arc.TangentAt(arc.StartAngle));
            Tekla.Structures.Geometry3d.Vector middleTangent = GeometryHelper.GetTeklaVector(arc.TangentAt(.5 * (arc.StartAngle + arc.EndAngle)));
            Tekla.Structures.Geometry3d.Vector endTangent = GeometryHelper.GetTeklaVector(arc.TangentAt(arc.EndAngle));

            startTangent.Normalize();
            middleTangent.Normalize();
            endTangent.Normalize();

            return new CurveVertex[] {
                new CurveVertex(start, GetNoChamfer(), startTangent),
                new CurveVertex(middle, GetArcPointChamfer(arc.Radius), middleTangent),
                new CurveVertex(end, GetNoChamfer(), endTangent)};
        }

        /// <summary>
        /// Points are taken at 0, π and 2π, so the first and last coincide; unlike
        /// GetArcVerticesAndTangents, every vertex carries an arc-point chamfer.
        /// </summary>
        public static CurveVertex[] GetCircleVerticesAndTangents(Rhino.Geometry.Circle circle)
        {
            Tekla.Structures.Geometry3d.Point start = GeometryHelper.GetTeklaPoint(circle.PointAt(0));
            Tekla.Structures.Geometry3d.Point middle = GeometryHelper.GetTeklaPoint(circle.PointAt(Math.PI));
            Tekla.Structures.Geometry3d.Point end = GeometryHelper.GetTeklaPoint(circle.PointAt(2 * Math.PI));
            Tekla.Structures.Geometry3d.Vector startTangent = GeometryHelper.GetTeklaVector(circle.TangentAt(0));
            Tekla.Structures.Geometry3d.Vector middleTangent = GeometryHelper.GetTeklaVector(circle.TangentAt(Math.PI));
            Tekla.Structures.Geometry3d.Vector endTangent = GeometryHelper.GetTeklaVector(circle.TangentAt(2 * Math.PI));

            startTangent.Normalize();
            middleTangent.Normalize();
            endTangent.Normalize();

            return new CurveVertex[] {
                new CurveVertex(start, GetArcPointChamfer(circle.Radius), startTangent),
                new CurveVertex(middle, GetArcPointChamfer(circle.Radius), middleTangent),
                new CurveVertex(end, GetArcPointChamfer(circle.Radius), endTangent)};
        }

        /// <summary>
        /// Sorts the vertices of the given curve to be in a positive or negative direction (t being vertical axis).
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="positive"></param>
        /// <returns></returns>
        public static IList<Tekla.Structures.Geometry3d.Point> OrientCurve(IList<Tekla.Structures.Geometry3d.Point> curve, bool positive = true)
        {
            // Null lists and lists of fewer than three points have no meaningful winding and are
            // returned unchanged.
            if (curve == null || curve.Count < 3) return curve;

            // Shoelace formula
            double sum = curve.Zip(curve.Skip(1).Concat(curve.Take(1)), (p1, p2) => (p1.X * p2.Y - p2.X * p1.Y)).Sum();

            // The shoelace sum is twice the signed area in the XY plane (Z is ignored), and
            // negative means clockwise. For the square (0,0), (1,0), (1,1), (0,1) the terms are 0,
            // 1, 1, 0, giving 2, so it is counter-clockwise. A repeated closing point adds a zero
            // term, so open and closed lists give the same sign.
            IList<Tekla.Structures.Geometry3d.Point> result;
            // A sum of exactly 0 counts as positive. Closed lists are fully reversed, so first and
            // last stay equal; open lists keep their first point and reverse the rest, turning A,
            // B, C, D into A, D, C, B.
            if ((sum < 0 && positive) || (sum >= 0 && !positive))
            {
                if (curve.First().Equals(curve.Last())) result = curve.Reverse().ToList();
                else result = curve.Take(1).Concat(curve.Skip(1).Reverse()).ToList();
            }
            else result = curve;

            return result;
        }

        /// <summary>
        /// Gets the rotation angle in degrees around the given X axis that turns the plane's up direction towards the desired up vector.
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="desiredUpVector"></param>
        /// <returns></returns>
        public static double GetNeededTeklaRotationAngleDeg(Rhino.Geometry.Vector3d xAxis, Rhino.Geometry.Vector3d desiredUpVector)
        {
            // Tekla rotates the plane around the plane's X axis.
            // Hence the already rotated planes' rotations cannot be altered.

            xAxis.Unitize();

            // Obviously, the alignment vector cannot be parallel to the X axis.
            Rhino.Geometry.Vector3d projectionDir = Rhino.Geometry.Vector3d.ZAxis;
            // If xAxis lies within about 0.1° of world Z (|cos| above 0.999998), Z cannot serve as
            // a reference, so −X is used instead.
            projectionDir.Unitize();
            if (Math.Abs(projectionDir * xAxis) > 0.999998) projectionDir = -Rhino.Geometry.Vector3d.XAxis;

            // If the planes x and desired vector are parallel, Tekla will panic.
            Rhino.Geometry.Vector3d desiredUpVectorOnPlane = Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.CrossProduct(xAxis, projectionDir), xAxis);

            // The reference (xAxis × proj) × xAxis is the part of the projection direction
            // perpendicular to xAxis. The desired vector is projected onto the plane normal to
            // xAxis, and the angle from reference to desired is measured counter-clockwise about
            // xAxis, from 0 to 360°. Example: xAxis (1,0,0), desired (0,1,0) gives reference
            // (0,0,1); turning Z to Y is a quarter turn clockwise about X, reported as 270.
            Rhino.Geometry.Transform projection = Rhino.Geometry.Transform.PlanarProjection(new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(), xAxis));
            desiredUpVector.Transform(projection);

            // radians to degrees
            return Rhino.Geometry.Vector3d.VectorAngle(desiredUpVectorOnPlane, desiredUpVector, new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(), xAxis)) * (180 / Math.PI);
        }

        /// <summary>
        /// Maps geometry from sourcePlane to targetPlane, using WorldXY when no target is given. A
        /// duplicate is transformed, so the caller's goo is left unchanged.
        /// </summary>
        public static IGH_GeometricGoo TransformGeometry(IGH_GeometricGoo geometry, Rhino.Geometry.Plane sourcePlane, Rhino.Geometry.Plane targetPlane = default)
        {
            if (targetPlane == default) targetPlane = Rhino.Geometry.Plane.WorldXY;

            // plane to plane transformation breaks if YAxis is 0
            if (sourcePlane.YAxis.IsZero)
            {
                Rhino.Geometry.Vector3d plXAxis = sourcePlane.XAxis;
                plXAxis.Unitize();
                Rhino.Geometry.Vector3d plNormal = Rhino.Geometry.Vector3d.ZAxis;

                // if the plane is exactly up, we get wrongly aligned xAxis
                if (Math.Abs(plNormal * plXAxis) > 0.999998) plNormal = -Rhino.Geometry.Vector3d.XAxis;
                // The rebuilt Y axis is Z × X, or −X × X when X is nearly vertical; X = (1,0,0)
                // gives Y = (0,1,0), as does X = (0,0,1).
                Rhino.Geometry.Vector3d plYAxis = Rhino.Geometry.Vector3d.CrossProduct(plNormal, plXAxis);
                sourcePlane = new Rhino.Geometry.Plane(sourcePlane.Origin, sourcePlane.XAxis, plYAxis);
            }

            var transform = Rhino.Geometry.Transform.PlaneToPlane(sourcePlane, targetPlane);
            geometry = geometry.DuplicateGeometry().Transform(transform);
            return geometry;
        }

        /// <summary>
        /// Converts Rhino plane to Tekla plane, keeping the plane vertically aligned.
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static Tekla.Structures.Model.Plane GetUpAlignedTeklaPlane(Rhino.Geometry.Plane plane)
        {
            // Tekla's up direction is world Z. A horizontal plane gets the world X and Y axes;
            // otherwise X = normal × up is horizontal and Y = X × normal points upward. Example:
            // normal (0,−1,0) gives X (−1,0,0) and Y (0,0,1). Only the origin is scaled to
            // millimetres.
            var teklaYAxis = new Tekla.Structures.Geometry3d.Vector(0, 0, 1);
            var normal = GetTeklaVector(plane.Normal);
            normal.Normalize();

            // if normal and Up are parallel, Tekla will set XAxis to be the wrong direction. Instead, XAxis is TeklaYAxis.
            Tekla.Structures.Geometry3d.Vector newXAxis;
            Tekla.Structures.Geometry3d.Vector newYAxis;
            if (Math.Abs(normal.Dot(teklaYAxis)) > 0.999998)
            {
                newXAxis = new Tekla.Structures.Geometry3d.Vector(1, 0, 0);
                newYAxis = new Tekla.Structures.Geometry3d.Vector(0, 1, 0);
            }
            else
            {
                // Tekla defines YAxis as (Normal x X), which doesn't match Up alignment.
                // Calculate the X axis from Up x Normal, and YAxis = XAxis X Normal
                newXAxis = normal.Cross(teklaYAxis);
                newYAxis = newXAxis.Cross(normal);
            }

            return new Tekla.Structures.Model.Plane()
            {
                Origin = GeometryHelper.GetTeklaPoint(plane.Origin),
                AxisX = newXAxis,
                AxisY = newYAxis
            };
        }

        /// <summary>
        /// Rebuilds a Tekla solid face by face: the first loop of each face becomes a planar brep,
        /// and each further loop is turned by GetCutterBrep into a thin extrusion that splits the
        /// face, keeping the first piece Split returns. Faces whose outer loop gives no planar brep
        /// are skipped. Finally naked edges are joined at 0.1 mm.
        /// </summary>
        public static Rhino.Geometry.Brep GetRhinoBrepOLD(Tekla.Structures.Model.Solid solid)
        {
            if (solid == null) return null;

            Rhino.Geometry.Brep brep = new Rhino.Geometry.Brep();

            Tekla.Structures.Solid.FaceEnumerator fe = solid.GetFaceEnumerator();
            while (fe.MoveNext())
            {
                Tekla.Structures.Solid.LoopEnumerator le = fe.Current.GetLoopEnumerator();

                Rhino.Geometry.Brep cutter = null;
                bool isOuterLoop = true;
                while (le.MoveNext())
                {
                    List<Tekla.Structures.Geometry3d.Point> teklaPoints = new List<Tekla.Structures.Geometry3d.Point>();

                    Tekla.Structures.Solid.VertexEnumerator ve = le.Current.GetVertexEnumerator();
                    while (ve.MoveNext())
                    {
                        teklaPoints.Add(ve.Current);
                    }

                    IList<Rhino.Geometry.Point3d> points = GetClosedRhinoPolyline(teklaPoints);

                    if (isOuterLoop)
                    {
                        Rhino.Geometry.Brep[] splitters = Rhino.Geometry.Brep.CreatePlanarBreps(new Rhino.Geometry.PolylineCurve(points), RhinoIsPlanarTolerance);
                        if (splitters != null && splitters.Any()) cutter = splitters[0];
                    }
                    else if (cutter != null)
                    {
                        Rhino.Geometry.Brep cutterBrep = GetCutterBrep(points);
                        if (cutterBrep != null)
                        {
                            cutter = cutter.Split(cutterBrep, 0.1 * GeometryHelper.InvertedScale).FirstOrDefault() ?? cutter;
                        }
                    }
                    isOuterLoop = false;
                }

                if (cutter != null) brep.Append(cutter);
            }

            brep.JoinNakedEdges(0.1 * GeometryHelper.InvertedScale);
            return brep;
        }

        /// <summary>
        /// Passes all loops of a face to CreatePlanarBreps together, so inner loops become holes.
        /// When that returns null, the first loop becomes the border and the rest holes of a patch
        /// mesh, which is turned into a brep; an ArgumentException from patching drops that face.
        /// Faces are joined at RhinoIsPlanarTolerance, appended into one brep, and naked edges are
        /// joined at 0.1 mm.
        /// </summary>
        public static Rhino.Geometry.Brep GetRhinoBrep(Tekla.Structures.Model.Solid solid)
        {
            if (solid == null) return null;
            List<Rhino.Geometry.Brep> breps = new List<Rhino.Geometry.Brep>();

            Tekla.Structures.Solid.FaceEnumerator fe = solid.GetFaceEnumerator();
            Brep[] joinedBreps;
            while (fe.MoveNext()) {
                Tekla.Structures.Solid.LoopEnumerator le = fe.Current.GetLoopEnumerator();

                List<Rhino.Geometry.PolylineCurve> faceCurves = new List<PolylineCurve>();
                while (le.MoveNext())
                {
                    List<Tekla.Structures.Geometry3d.Point> teklaPoints = new List<Tekla.Structures.Geometry3d.Point>();

                    Tekla.Structures.Solid.VertexEnumerator ve = le.Current.GetVertexEnumerator();
                    while (ve.MoveNext())
                    {
                        teklaPoints.Add(ve.Current);
                    }
                    Rhino.Geometry.PolylineCurve curve = new Rhino.Geometry.PolylineCurve(GetClosedRhinoPolyline(teklaPoints));
                    faceCurves.Add(curve);
                }

                Rhino.Geometry.Brep[] planarBrep = Rhino.Geometry.Brep.CreatePlanarBreps(faceCurves, RhinoIsPlanarTolerance);
                if (planarBrep!= null)
                {
                    breps.AddRange(planarBrep);
                }
                else
                {
                    Rhino.Geometry.Polyline border = faceCurves.First().ToPolyline();
                    List<Rhino.Geometry.PolylineCurve> holes = faceCurves.Skip(1).ToList();

                    try
                    {
                        Rhino.Geometry.Mesh planarMesh = Rhino.Geometry.Mesh.CreatePatch(border, 0.0, null, holes, null, null, false, 0);
                        if (planarMesh != null)
                        {
                            Rhino.Geometry.Brep nonPlanarBrep = Rhino.Geometry.Brep.CreateFromMesh(planarMesh, false);
                            breps.Add(nonPlanarBrep);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }

            Rhino.Geometry.Brep brep = new Rhino.Geometry.Brep();

            joinedBreps= Rhino.Geometry.Brep.JoinBreps(breps, RhinoIsPlanarTolerance);
            if (joinedBreps != null)
            {
                foreach (Rhino.Geometry.Brep groupBrep in joinedBreps)
                {
                    brep.Append(groupBrep);
                }
            }

            brep.JoinNakedEdges(0.1 * GeometryHelper.InvertedScale);
            return brep;
        }
        /// <summary>
        /// Same joining as the solid overload, but faces come from the faceted brep's vertex and
        /// hole lists, and there is no mesh fallback: faces CreatePlanarBreps rejects are left out.
        /// </summary>
        public static Rhino.Geometry.Brep GetRhinoBrep(Tekla.Structures.Geometry3d.FacetedBrep teklaBrep)
        {
            List<Rhino.Geometry.Brep> breps = new List<Rhino.Geometry.Brep>();

            foreach (Tekla.Structures.Geometry3d.FacetedBrepFace face in teklaBrep.Faces)
            {
                List<Rhino.Geometry.PolylineCurve> faceCurves = new List<PolylineCurve>();

                faceCurves.Add(new Rhino.Geometry.PolylineCurve(GetClosedRhinoPolyline(face.Vertices)));

                if (face.HasHoles)
                {
                    faceCurves.AddRange(face.Holes.Select(h => new Rhino.Geometry.PolylineCurve(GetClosedRhinoPolyline(h.Vertices))));
                }

                Rhino.Geometry.Brep[] faceBrep = Rhino.Geometry.Brep.CreatePlanarBreps(faceCurves, RhinoIsPlanarTolerance);
                if (faceBrep != null)
                {
                    breps.AddRange(faceBrep);
                }
            }

            Rhino.Geometry.Brep brep = new Rhino.Geometry.Brep();

            Brep[] joinedBreps = Rhino.Geometry.Brep.JoinBreps(breps, RhinoIsPlanarTolerance);
            if (joinedBreps != null)
            {
                foreach (Rhino.Geometry.Brep groupBrep in joinedBreps)
                {
                    brep.Append(groupBrep);
                }
            }

            brep.JoinNakedEdges(0.1 * GeometryHelper.InvertedScale);
            return brep;
        }

        /// <summary>
        /// The first loop of each face becomes a mesh from its closed polyline, and each later loop
        /// cuts it through CutMesh, keeping the uncut mesh when cutting fails. Faces are appended
        /// into one mesh whose normals are then unified and recomputed.
        /// </summary>
        public static Rhino.Geometry.Mesh GetRhinoMeshOLD(Tekla.Structures.Model.Solid solid)
        {
            if (solid == null) return null;

            Rhino.Geometry.Mesh mesh = new Rhino.Geometry.Mesh();

            Tekla.Structures.Solid.FaceEnumerator fe = solid.GetFaceEnumerator();
            while (fe.MoveNext())
            {
                Tekla.Structures.Solid.LoopEnumerator le = fe.Current.GetLoopEnumerator();

                Rhino.Geometry.Mesh cutter = null;
                bool isOuterLoop = true;
                while (le.MoveNext())
                {
                    List<Tekla.Structures.Geometry3d.Point> teklaPoints = new List<Tekla.Structures.Geometry3d.Point>();

                    Tekla.Structures.Solid.VertexEnumerator ve = le.Current.GetVertexEnumerator();
                    while (ve.MoveNext())
                    {
                        teklaPoints.Add(ve.Current);
                    }

                    IList<Rhino.Geometry.Point3d> points = GetClosedRhinoPolyline(teklaPoints);

                    if (isOuterLoop)
                    {
                        cutter = Rhino.Geometry.Mesh.CreateFromClosedPolyline(new Rhino.Geometry.Polyline(points));

                        // Five points are a four-corner loop plus its closing point; Reduce is
                        // asked to bring that face down to two polygons.
                        if (points.Count == 5) cutter.Reduce(2, true, 0, false);
                    }
                    else
                    {
                        cutter = CutMesh(cutter, points) ?? cutter;
                    }
                    isOuterLoop = false;
                }

                if (cutter != null) mesh.Append(cutter);
            }

            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        /// <summary>
        /// For each face, the first loop is the border and later loops are holes of a planar patch
        /// mesh; an ArgumentException from CreatePatch drops that face. All face meshes go into one
        /// mesh, and UnifyNormals gives its faces consistent orientation before vertex normals are
        /// recomputed.
        /// </summary>
        public static Rhino.Geometry.Mesh GetRhinoMesh(this Tekla.Structures.Model.Solid solid)
        {
            if (solid == null) return null;
            List<Rhino.Geometry.Mesh> meshes = new List<Rhino.Geometry.Mesh>();

            Tekla.Structures.Solid.FaceEnumerator fe = solid.GetFaceEnumerator();
            while (fe.MoveNext())
            {
                Tekla.Structures.Solid.LoopEnumerator le = fe.Current.GetLoopEnumerator();
                bool isBorder = true;
                Rhino.Geometry.Polyline borderPolyline = null;
                List<Rhino.Geometry.Curve> holePolylines = new List<Rhino.Geometry.Curve>();

                while (le.MoveNext())
                {
                    List<Tekla.Structures.Geometry3d.Point> teklaPoints = new List<Tekla.Structures.Geometry3d.Point>();

                    Tekla.Structures.Solid.VertexEnumerator ve = le.Current.GetVertexEnumerator();
                    while (ve.MoveNext())
                    {
                        teklaPoints.Add(ve.Current);
                    }

                    IList<Rhino.Geometry.Point3d> points = GetClosedRhinoPolyline(teklaPoints);
                    if (isBorder)
                    {
                        borderPolyline = new Rhino.Geometry.Polyline(points);
                    }
                    else holePolylines.Add(new PolylineCurve(points));

                    isBorder = false;
                }

                try
                {
                    Rhino.Geometry.Mesh planarMesh = Rhino.Geometry.Mesh.CreatePatch(borderPolyline, 0.0, null, holePolylines, null, null, false, 0);
                    if (planarMesh != null)
                    {
                        meshes.Add(planarMesh);
                    }
                }
                catch (ArgumentException)
                {
                }
            }

            Rhino.Geometry.Mesh returnMesh = new Rhino.Geometry.Mesh();
            returnMesh.Append(meshes);
            returnMesh.UnifyNormals();
            returnMesh.Normals.ComputeNormals();
            return returnMesh;
        }

        /// <summary>
        /// Same patching as the solid overload, using the faceted brep's vertices and holes; holes
        /// is null for faces without holes.
        /// </summary>
        public static Rhino.Geometry.Mesh GetRhinoMesh(this Tekla.Structures.Geometry3d.FacetedBrep teklaBrep)
        {
            List<Rhino.Geometry.Mesh> meshes = new List<Rhino.Geometry.Mesh>();
            foreach (Tekla.Structures.Geometry3d.FacetedBrepFace face in teklaBrep.Faces)
            {
                Rhino.Geometry.Polyline border = new Rhino.Geometry.Polyline(GetClosedRhinoPolyline(face.Vertices));
                List<Rhino.Geometry.PolylineCurve> holes = face.HasHoles ? face.Holes.Select(h => new Rhino.Geometry.PolylineCurve(GetClosedRhinoPolyline(h.Vertices))).ToList() : null;

                try
                {
                    Rhino.Geometry.Mesh planarMesh = Rhino.Geometry.Mesh.CreatePatch(border, 0.0, null, holes, null, null, false, 0);
                    if (planarMesh != null)
                    {
                        meshes.Add(planarMesh);
                    }
                }
                catch (ArgumentException)
                {
                }
            }
            Rhino.Geometry.Mesh returnMesh = new Rhino.Geometry.Mesh();
            returnMesh.Append(meshes);
            
            returnMesh.UnifyNormals();
            returnMesh.Normals.ComputeNormals();
            return returnMesh;
        }

        /// <summary>
        /// Converts to Rhino units, closes the loop if the first and last points differ exactly,
        /// and reverses the order: A, B, C becomes A, B, C, A, then A, C, B, A. First throws on an
        /// empty point list.
        /// </summary>
        private static IList<Rhino.Geometry.Point3d> GetClosedRhinoPolyline(IEnumerable<Tekla.Structures.Geometry3d.Point> teklaPoints)
        {
            List<Rhino.Geometry.Point3d> points = teklaPoints.Select(p => GetRhinoPoint(p)).ToList();

            // Add first point to end of list to close the polyline
            if (points.First() != points.Last()) points.Add(points.First());

            // Clockwise polyline must be reversed
            points.Reverse();
            return points;
        }

        /// <summary>
        /// Meshes the cutter brep at render quality and splits the mesh with it, returning the
        /// first piece, or null when no cutter could be built or the split yields nothing.
        /// </summary>
        private static Rhino.Geometry.Mesh CutMesh(Rhino.Geometry.Mesh mesh, IEnumerable<Rhino.Geometry.Point3d> contour)
        {
            Rhino.Geometry.Mesh splitMesh = null;
            Rhino.Geometry.Brep cutterBrep = GetCutterBrep(contour);

            if (cutterBrep != null)
            {
                Rhino.Geometry.Mesh splitter = new Rhino.Geometry.Mesh();
                foreach (Rhino.Geometry.Mesh spm in Rhino.Geometry.Mesh.CreateFromBrep(cutterBrep, Rhino.Geometry.MeshingParameters.QualityRenderMesh))
                    splitter.Append(spm);

                splitMesh = mesh.Split(splitter).FirstOrDefault();
            }
            return splitMesh;
        }

        /// <summary>
        /// Finds the contour's plane, moves the contour 100 mm back along the plane normal and
        /// extrudes it 200 mm, so the uncapped cutter straddles the face by 100 mm on each side.
        /// Any exception yields null.
        /// </summary>
        private static Rhino.Geometry.Brep GetCutterBrep(IEnumerable<Rhino.Geometry.Point3d> points)
        {
            Rhino.Geometry.Brep cutterBrep = null;

            try
            {
                Rhino.Geometry.PolylineCurve contour = new Rhino.Geometry.PolylineCurve(points);
                contour.TryGetPlane(out Rhino.Geometry.Plane plane, RhinoIsPlanarTolerance);
                var v = plane.ZAxis;
                v.Unitize();
                v *= (-100 * InvertedScale);
                contour.Translate(v);

                cutterBrep = (Rhino.Geometry.Extrusion.Create(contour, 200 * GeometryHelper.InvertedScale, false) as Rhino.Geometry.Surface).ToBrep();
            }
            catch
            {
                // can't do much here
            }
            return cutterBrep;
        }
        #endregion

        #region Solid
        /// <summary>
        /// Boundary points that are already ContourPoints are kept with their chamfers; plain
        /// points are wrapped with a null chamfer.
        /// </summary>
        public static Tekla.Structures.Model.Contour GetFirstFaceContour(Tekla.Structures.Model.ModelObject obj)
        {
            IList<Tekla.Structures.Geometry3d.Point> boundary = GetFirstFaceBoundary(obj);
            return new Tekla.Structures.Model.Contour
            {
                ContourPoints = new System.Collections.ArrayList(boundary
                    .Select(p => p is Tekla.Structures.Model.ContourPoint ? p : new Tekla.Structures.Model.ContourPoint(p, null))
                    .ToArray())
            };
        }

        public static IList<Tekla.Structures.Geometry3d.Point> GetFirstFaceBoundary(Tekla.Structures.Model.ModelObject obj)
        {
            return GetFirstFaceBoundary(GetSolid(obj, Tekla.Structures.Model.Solid.SolidCreationTypeEnum.NORMAL));
        }

        /// <summary>
        /// Reads only the first loop of the first face and assumes the solid has at least one face;
        /// a null solid gives null.
        /// </summary>
        private static IList<Tekla.Structures.Geometry3d.Point> GetFirstFaceBoundary(Tekla.Structures.Model.Solid solid)
        {
            if (solid == null) return null;

            List<Tekla.Structures.Geometry3d.Point> result = new List<Tekla.Structures.Geometry3d.Point>();
            Tekla.Structures.Solid.FaceEnumerator fe = solid.GetFaceEnumerator();
            fe.MoveNext();
            Tekla.Structures.Solid.LoopEnumerator le = fe.Current.GetLoopEnumerator();
            le.MoveNext();
            Tekla.Structures.Solid.VertexEnumerator ve = le.Current.GetVertexEnumerator();
            while (ve.MoveNext())
            {
                result.Add(ve.Current);
            }
            return result;
        }

        /// <summary>
        /// Meshes the brep with the given or fast render settings, forcing a minimum edge length of
        /// 3 mm (0.003 in a metre document), welded seams and closed-object post-processing. A
        /// solid brep whose mesh CloseMesh cannot close only adds a warning; conversion still goes
        /// on.
        /// </summary>
        public static Tekla.Structures.Geometry3d.FacetedBrep GetTeklaFacetedBrep(Rhino.Geometry.Brep brep, out string warning, MeshingParametersEx meshingParametersEx)
        {
            warning = "";
            Rhino.Geometry.MeshingParameters meshingParameters = meshingParametersEx?.MeshingParameters ?? Rhino.Geometry.MeshingParameters.FastRenderMesh;
            if (meshingParameters.MinimumEdgeLength < 3 * InvertedScale)
                meshingParameters.MinimumEdgeLength = 3 * InvertedScale;
            meshingParameters.JaggedSeams = false;
            meshingParameters.ClosedObjectPostProcess = true;

            Rhino.Geometry.Mesh[] meshes = Rhino.Geometry.Mesh.CreateFromBrep(brep, meshingParameters);
            Rhino.Geometry.Mesh mesh = new Rhino.Geometry.Mesh();
            mesh.Append(meshes);

            if (brep.IsSolid && !CloseMesh(mesh))
                warning += "This brep might not be convertible to a solid or valid item in Tekla. You can mesh the brep manually in Rhino prior to transfer. ";

            return GetTeklaFacetedBrepPrivate(mesh, ref warning);
        }

        /// <summary>
        /// subD is typed dynamic, so calls on it are bound at run time; the display density
        /// defaults to 4 when no parameters are given.
        /// </summary>
        public static Tekla.Structures.Geometry3d.FacetedBrep GetTeklaFacetedBrepFromSubD(dynamic subD, out string warning, MeshingParametersEx meshingParameters)
        {
            warning = "";
            int displayDensity = meshingParameters?.SubDDisplayDensity ?? 4;
            dynamic mesh = Rhino.Geometry.Mesh.CreateFromSubD(subD, displayDensity);

            if (subD.IsSolid && !CloseMesh(mesh))
                warning += "This subD might not be convertible to a solid or valid item in Tekla. You can mesh the subD manually in Rhino prior to transfer. ";

            return GetTeklaFacetedBrepPrivate(mesh, ref warning);
        }

        /// <summary>
        /// The box is meshed with one division per side, giving one quad per box face.
        /// </summary>
        public static Tekla.Structures.Geometry3d.FacetedBrep GetTeklaFacetedBrep(Rhino.Geometry.Box box, out string warning)
        {
            warning = "";
            return GetTeklaFacetedBrepPrivate(Rhino.Geometry.Mesh.CreateFromBox(box, 1, 1, 1), ref warning);
        }

        /// <summary>
        /// The mesh is duplicated so the quad triangulation in GetTeklaFacetedBrepPrivate does not
        /// alter the caller's mesh.
        /// </summary>
        public static Tekla.Structures.Geometry3d.FacetedBrep GetTeklaFacetedBrep(Rhino.Geometry.Mesh mesh, out string warning)
        {
            warning = "";
            mesh = mesh.DuplicateMesh();
            return GetTeklaFacetedBrepPrivate(mesh, ref warning);
        }

        /// <summary>
        /// Shared final step: splits non-planar quads into triangles, appends warnings for an
        /// invalid or open mesh without stopping, and scales vertices and normals to Tekla units.
        /// Faces become index arrays of three or four entries into the vertex array, the hole map
        /// stays empty, and a null mesh returns null with a warning.
        /// </summary>
        private static Tekla.Structures.Geometry3d.FacetedBrep GetTeklaFacetedBrepPrivate(Rhino.Geometry.Mesh mesh, ref string warning)
        {
            warning = warning ?? "";
            if (mesh == null)
            {
                warning += "No mesh provided. ";
                return null;
            }

            mesh.Faces.ConvertNonPlanarQuadsToTriangles(RhinoIsPlanarTolerance, RhinoMath.UnsetValue, 0);

            if (!mesh.IsValid)
            {
                mesh.IsValidWithLog(out string log);
                warning += "Mesh not valid: " + log.Trim() + ". Tekla might still sometimes be able to create an item out of the mesh. ";
            }

            if (!mesh.IsClosed)
                warning += "Mesh not closed. This normally results in a non-solid item in Tekla. ";

            Tekla.Structures.Geometry3d.Vector[] vertices = mesh.Vertices.Select(v => GetTeklaVector(new Rhino.Geometry.Point3d(v))).ToArray();
            int[][] faces = mesh.Faces.Select(f => f.IsTriangle ? new int[] { f.A, f.B, f.C } : new int[] { f.A, f.B, f.C, f.D }).ToArray();
            Dictionary<int, int[][]> holes = new Dictionary<int, int[][]>();
            Tekla.Structures.Geometry3d.Vector[] normals = mesh.Normals.Select(n => GetTeklaVector(new Rhino.Geometry.Vector3d(n))).ToArray();

            // FacetedBrepWithNormals pairs normals with vertices by index, so a count mismatch is
            // reported.
            if (vertices.Length != normals.Length)
                warning += "Mesh vertices and normals count mismatch. ";

            return new Tekla.Structures.Geometry3d.FacetedBrepWithNormals(vertices, faces, holes, normals);
        }

        /// <summary>
        /// An open mesh has its vertices aligned with tolerances growing tenfold from 0.01 mm
        /// towards 100 mm, stopping once the mesh closes. The mesh is changed in place, and the
        /// return value says whether it ended closed.
        /// </summary>
        public static bool CloseMesh(Rhino.Geometry.Mesh mesh)
        {
            if (!mesh.IsClosed)
            {
                for (double tolerance = 0.01 * InvertedScale; tolerance <= 100 * InvertedScale; tolerance *= 10)
                {
                    mesh.Vertices.Align(tolerance, null);
                    if (mesh.IsClosed) break;
                }
            }
            return mesh.IsClosed;
        }

        /// <summary>
        /// Uses Heron's formula on the three side lengths; sides 3, 4, 5 give s = 6 and area
        /// √(6·3·2·1) = 6.
        /// </summary>
        public static double AreaOfTriangle(Rhino.Geometry.Point3d pt1, Rhino.Geometry.Point3d pt2, Rhino.Geometry.Point3d pt3)
        {
            // Heron's formula
            double a = pt1.DistanceTo(pt2);
            double b = pt2.DistanceTo(pt3);
            double c = pt3.DistanceTo(pt1);
            double s = (a + b + c) / 2;
            return Math.Sqrt(s * (s - a) * (s - b) * (s - c));
        }

        private static Tekla.Structures.Model.Chamfer GetNoChamfer()
        {
            return new Tekla.Structures.Model.Chamfer { Type = Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_NONE };
        }

        /// <summary>
        /// Marks a contour point as the middle point of an arc through its neighbours.
        /// </summary>
        private static Tekla.Structures.Model.Chamfer GetArcPointChamfer(double radius = 0)
        {
            return new Tekla.Structures.Model.Chamfer { Type = Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ARC_POINT };
        }

        /// <summary>
        /// Unlike GetHiddenEdge, this sets the rounding radius X.
        /// </summary>
        private static Tekla.Structures.Model.Chamfer GetRoundingChamfer(double radius = 0)
        {
            return new Tekla.Structures.Model.Chamfer { Type = Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ROUNDING, X = radius };
        }

        /// <summary>
        /// Only arc-point chamfers count as round; rounding chamfers, including those from
        /// GetHiddenEdge, do not.
        /// </summary>
        public static bool ChamferIsRound(Tekla.Structures.Model.Chamfer chamfer)
        {
            return chamfer.Type == Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ARC_POINT;
        }

        /// <summary>
        /// A rounding chamfer with X left at its default; GetCurveVertices puts it on
        /// discretization vertices that are not curve kinks.
        /// </summary>
        private static Tekla.Structures.Model.Chamfer GetHiddenEdge()
        {
            return new Tekla.Structures.Model.Chamfer { Type = Tekla.Structures.Model.Chamfer.ChamferTypeEnum.CHAMFER_ROUNDING };
        }

        /// <summary>
        /// Picks the GetSolid call that fits the model object's type; HIGH_ACCURACY maps to the
        /// bolt group's boolean overload. Edge chamfers and any type not listed return null.
        /// </summary>
        public static Tekla.Structures.Model.Solid GetSolid(Tekla.Structures.Model.ModelObject obj, Tekla.Structures.Model.Solid.SolidCreationTypeEnum creationType = Tekla.Structures.Model.Solid.SolidCreationTypeEnum.NORMAL)
        {
            Tekla.Structures.Model.Solid solid = null;

            if (obj is Tekla.Structures.Model.Part part)
            {
                solid = part.GetSolid(creationType);
            }
            else if (obj is Tekla.Structures.Model.BoltGroup boltGroup)
            {
                if (creationType == Tekla.Structures.Model.Solid.SolidCreationTypeEnum.HIGH_ACCURACY)
                    solid = boltGroup.GetSolid(true);
                else
                    solid = boltGroup.GetSolid();
            }
            else if (obj is Tekla.Structures.Model.Reinforcement reinforcement)
            {
                solid = reinforcement.GetSolid();
            }
            else if (obj is Tekla.Structures.Model.BaseWeld weld)
            {
                solid = weld.GetSolid();
            }
            else if (obj is Tekla.Structures.Model.PourObject pour)
            {
                solid = pour.GetSolid();
            }
            else if (!(obj is Tekla.Structures.Model.EdgeChamfer))
            {
                if (obj is Tekla.Structures.Model.BooleanPart)
                {
                    // Boolean parts and surface treatments have their solid read through a Beam
                    // carrying the same identifier, which Select fills from the model before
                    // GetSolid is called.
                    Tekla.Structures.Model.Beam beam = new Tekla.Structures.Model.Beam { Identifier = obj.Identifier };
                    beam.Select();
                    solid = beam.GetSolid(creationType);
                }
                else if (obj is Tekla.Structures.Model.SurfaceTreatment)
                {
                    Tekla.Structures.Model.Beam beam = new Tekla.Structures.Model.Beam { Identifier = obj.Identifier };
                    beam.Select();
                    solid = beam.GetSolid(creationType);
                }
            }

            return solid;
        }
        #endregion
    }
}
