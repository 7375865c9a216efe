/*
 * Goo wrapper holding any Tekla line-like value as a plain object and casting it into Rhino-based
 * Grasshopper types. CastTo first reduces the value to an ordered point list, trying in turn a
 * line segment, polyline, polycurve, control line, control polycurve, polygon and contour;
 * anything else goes straight to the base cast. The points are converted with GetRhinoPoint and
 * then matched against the requested target type. IsValid always reports true, and the naming
 * members fall back to the PolyLine type when no value is held.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using TeklaGeo = Tekla.Structures.Geometry3d;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaPolyLineConverterGoo : GH_Goo<object>
    {
        public TeklaPolyLineConverterGoo() { }
        public TeklaPolyLineConverterGoo(object polyLine)
        {
            Value = polyLine;
        }
        public override bool CastFrom(object source)
        {
            return base.CastFrom(source);
        }
        public override bool CastTo<Q>(ref Q target)
        {
            // Filled by the first matching type test below.
            IEnumerable<TeklaGeo.Point> cPoints;
            var line = Value as TeklaGeo.LineSegment;
            if (line != null)
            {
                // A line segment and a control line both contribute just their two end points.
                cPoints = new List<TeklaGeo.Point> { line.Point1, line.Point2 };
            }
            else
            {
                var poly = Value as TeklaGeo.PolyLine;
                if (poly != null)
                {
                    cPoints = poly.Points.Cast<TeklaGeo.Point>();
                }
                else
                {
                    var polyCurve = Value as TeklaGeo.Polycurve;
                    if (polyCurve != null)
                    {
                        // Polycurves, including a control polycurve's geometry, are reduced to
                        // points by GeometryHelper.GetPolylinePoints.
                        cPoints = GeometryHelper.GetPolylinePoints(polyCurve);
                    }
                    else
                    {
                        var controlLine = Value as TeklaModel.ControlLine;
                        if (controlLine != null)
                        {
                            cPoints = new List<TeklaGeo.Point> { controlLine.Line.StartPoint, controlLine.Line.EndPoint };
                        }
                        else
                        {
                            var controlCurve = Value as TeklaModel.ControlPolycurve;
                            if (controlCurve != null)
                            {
                                cPoints = GeometryHelper.GetPolylinePoints(controlCurve.Geometry);
                            }
                            else
                            {
                                var polygon = Value as TeklaModel.Polygon;
                                if (polygon != null)
                                {
                                    cPoints = polygon.Points.Cast<TeklaGeo.Point>();
                                }
                                else
                                {
                                    var contour = Value as TeklaModel.Contour;
                                    if (contour != null)
                                    {
                                        // Contour points are cast to Point, so only their
                                        // coordinates are used.
                                        cPoints = contour.ContourPoints.Cast<TeklaGeo.Point>();
                                    }
                                    else
                                    {
                                        return base.CastTo(ref target);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            var rPoints = cPoints.Select(p => p.GetRhinoPoint()).ToList();
            // Line and vector targets need exactly two points; a longer list skips these and can
            // still become a curve.
            if (typeof(GH_Line).IsAssignableFrom(typeof(Q)) && rPoints.Count == 2)
            {
                target = (Q)(object)new GH_Line(new Line(rPoints[0], rPoints[1]));
                return true;
            }
            if (typeof(GH_Vector).IsAssignableFrom(typeof(Q)) && rPoints.Count == 2)
            {
                // The vector runs from the first to the second point, e.g. (0,0,0) to (3,4,0)
                // gives (3,4,0).
                target = (Q)(object)new GH_Vector(new Vector3d(rPoints[1] - rPoints[0]));
                return true;
            }
            if (typeof(GH_Curve).IsAssignableFrom(typeof(Q)))
            {
                // The points become a polyline turned into a NURBS curve; two points give a
                // straight curve.
                var curve = new Polyline(rPoints).ToNurbsCurve();
                target = (Q)(object)new GH_Curve(curve);
                return true;
            }
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)))
            {
                var curve = new Polyline(rPoints).ToNurbsCurve();
                Plane plane;
                // A plane is produced only when TryGetPlane succeeds; otherwise the checks below
                // continue.
                if (curve.TryGetPlane(out plane))
                {
                    target = (Q)(object)new GH_Plane(plane);
                    return true;
                }
            }
            // Any other geometric target receives a curve; a failure inside is swallowed and the
            // base cast decides.
            if (typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                try
                {
                    var curve = new Polyline(rPoints).ToNurbsCurve();
                    target = (Q)(object)new GH_Curve(curve);
                    return true;
                }
                catch { /* ignored*/ }
            }
            return base.CastTo(ref target);
        }
        /// <summary>
        /// The duplicate wraps the same value object.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new TeklaPolyLineConverterGoo(Value);
        }
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
        public override string TypeDescription
        {
            get
            {
                if (Value == null)
                {
                    return typeof(TeklaGeo.PolyLine).ToString();
                }
                return Value.GetType().ToString();
            }
        }
        public override string TypeName
        {
            get
            {
                if (Value == null)
                {
                    return typeof(TeklaGeo.PolyLine).ToShortString();
                }
                return Value.GetType().ToShortString();
            }
        }
        public override string ToString()
        {
            if (Value == null)
            {
                return "No value";
            }
            return Value.ToString();
        }
    }
}
