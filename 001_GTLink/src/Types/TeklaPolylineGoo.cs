/*
 * Wraps a Tekla ControlPoint, ControlLine or ControlPolycurve for Grasshopper. CastFrom converts
 * Grasshopper lines, straight or polyline curves, rectangles and several Tekla geometry types into
 * control objects; most branches build a new object, insert it into the model and set
 * InsertedFromGoo, while existing ControlLine and ControlPolycurve objects are wrapped as they
 * are. CastTo reads the wrapped object's points back as Rhino points and offers them as a line,
 * vector, curve or plane. ToString and the type properties describe the wrapped object, falling
 * back to ControlPolycurve when it is empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GTLink.Tools;

using System;
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaPolylineGoo : TeklaModelObjectGoo
    {
        /// <summary>
        /// Set to true by each CastFrom branch that inserts a new control object; it stays false
        /// when an existing control object is wrapped or the ModelObject constructor is used.
        /// </summary>
        public bool InsertedFromGoo = false;

        public TeklaPolylineGoo() { }

        /// <summary>
        /// Wraps the given object without inserting anything, so InsertedFromGoo stays false.
        /// </summary>
        public TeklaPolylineGoo(ModelObject controlPolyline)
        {
            Value = controlPolyline;
        }

        /// <summary>
        /// The boolean result of CastFrom is discarded, so a failed conversion is not reported to
        /// the caller.
        /// </summary>
        public TeklaPolylineGoo(object source)
        {
            CastFrom(source);
        }

        public override bool CastFrom(object source)
        {
            //If source is Goo type unwrap it
            if (source is GH_Goo<object> ghgoo)
            {
                // Only goo whose value type is object is unwrapped here; typed goo such as GH_Line
                // or GH_Curve stays wrapped and is matched by the branches below.
                source = ghgoo.Value;
            }

            if (source is GH_Line line)
            {
                var p0 = line.Value.From.GetTeklaPoint();
                var p1 = line.Value.To.GetTeklaPoint();

                var controlLine = new ControlLine(new LineSegment(p0, p1), false);
                Value = controlLine;
                // Insert adds the new control line to the open Tekla model, so each cast through
                // this branch creates a model object.
                Value.Insert();
                InsertedFromGoo = true;

                return true;
            }
            else if (source is GH_Curve curve && (curve.Value.IsLinear()))
            {
                var p0 = curve.Value.PointAtStart.GetTeklaPoint();
                var p1 = curve.Value.PointAtEnd.GetTeklaPoint();

                var controlLine = new ControlLine(new LineSegment(p0, p1), false);
                Value = controlLine;
                Value.Insert();
                InsertedFromGoo = true;

                return true;
            }
            else if (source is GH_Curve curvePolyline && (curvePolyline.Value.IsPolyline()))
            {
                // The polyline curve is converted with zero tolerances and length limits, and each
                // resulting vertex is mapped to a Tekla point.
                var teklaPoints = curvePolyline.Value.ToPolyline(0, 0, 0, 0).ToPolyline().Select(p => p.GetTeklaPoint());

                var polyline = new Polycurve(new PolyLine(teklaPoints));

                var controlPolyline = new ControlPolycurve(polyline);
                Value = controlPolyline;
                Value.Insert();
                InsertedFromGoo = true;

                return true;
            }
            else if (source is GH_Rectangle ghRectangle)
            {
                var teklaPoints = ghRectangle.Value.ToPolyline().Select(p => p.GetTeklaPoint());

                var polyline = new Polycurve(new PolyLine(teklaPoints));

                var controlPolyline = new ControlPolycurve(polyline);
                Value = controlPolyline;
                Value.Insert();
                InsertedFromGoo = true;

                return true;
            }
            else if (source is LineSegment teklaLine)
            {
                var controlLine = new ControlLine(teklaLine, false);
                Value = controlLine;
                Value.Insert();
                InsertedFromGoo = true;

                return true;
            }
            else if (source is PolyLine teklaPolyline)
            {
                // The point count picks the control type: three or more points give a
                // ControlPolycurve, two give a ControlLine, one gives a ControlPoint, and zero
                // returns false without touching Value.
                if (teklaPolyline.Points.Count > 2)
                {
                    var polyline = new Polycurve(teklaPolyline);
                    var controlPolyline = new ControlPolycurve(polyline);
                    Value = controlPolyline;
                    Value.Insert();
                    InsertedFromGoo = true;
                }
                else if (teklaPolyline.Points.Count == 2)
                {
                    // PolyLine.Points holds untyped elements, hence the casts to Point.
                    Value = new ControlLine(new LineSegment((Point)teklaPolyline.Points[0], (Point)teklaPolyline.Points[1]), false);
                    Value.Insert();
                    InsertedFromGoo = true;
                }
                else if (teklaPolyline.Points.Count == 1)
                {
                    Value = new ControlPoint((Point)teklaPolyline.Points[0]);
                    Value.Insert();
                    InsertedFromGoo = true;
                }
                else if (teklaPolyline.Points.Count == 0)
                {
                    return false;
                }


                return true;
            }
            else if (source is Tuple<ModelObject, PolyLine> teklaPolylineModelObject)
            {
                var fatherBeam = teklaPolylineModelObject.Item1;
                teklaPolyline = teklaPolylineModelObject.Item2;
                var polyline = new Polycurve(teklaPolyline);
                var controlPolyline = new ControlPolycurve(polyline);
                Value = controlPolyline;
                Value.Insert();
                InsertedFromGoo = true;

                // The info string is written on the polycurve after it has been inserted, under
                // the dynamic property name "_faceFatherInfo".
                Value.SetDynamicStringProperty("_faceFatherInfo", new MOInfo(fatherBeam).GetMOInfoString());

                return true;
            }
            else if (source is Polycurve polycurve && polycurve.IsPolyLine())
            {
                Value = new ControlPolycurve(polycurve);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }
            else if (source is ControlLine line1)
            {
                Value = line1;
                return true;
            }
            else if (source is ControlPolycurve controlPolycurve && controlPolycurve.Geometry.IsPolyLine())
            {
                Value = controlPolycurve;
                return true;
            }
            else if (source is Tekla.Structures.Model.Polygon teklaPolygon)
            {
                // Polygon points are held untyped, so each is read as a Tekla Point before
                // building the polycurve.
                var teklaPoints = teklaPolygon.Points.Cast<Point>();

                var polyline = new Polycurve(new PolyLine(teklaPoints));

                Value = new ControlPolycurve(polyline);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }
            else if (source is Tekla.Structures.Model.Contour teklaContour)
            {
                var teklaPoints = teklaContour.ContourPoints.Cast<Point>();

                var polyline = new Polycurve(new PolyLine(teklaPoints));

                Value = new ControlPolycurve(polyline);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }

            // Sources no branch recognises go to the base conversion.
            return base.CastFrom(source);
        }

        /// <summary>
        /// Collects the wrapped object's points, then tries the targets in a fixed order: line,
        /// vector, curve, plane, then generic geometry.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            IEnumerable<Point> points;
            if (Value is ControlPoint)
            {
                // A ControlPoint has no point list here, so its conversion is left entirely to the
                // base class.
                return base.CastTo(ref target);
            }
            else if (Value is ControlPolycurve)
            {
                points = (Value as ControlPolycurve).Geometry.GetPolylinePoints();
            }
            else
            {
                // Any value that is not a point or polycurve is treated as a ControlLine and
                // reduced to its start and end points.
                points = new Point[] { (Value as ControlLine).Line.StartPoint, (Value as ControlLine).Line.EndPoint };
            }

            var rhinoPoints = points.Select(p => p.GetRhinoPoint()).ToList();

            // Lines and vectors are offered only when there are exactly two points, as for a
            // ControlLine.
            if (typeof(GH_Line).IsAssignableFrom(typeof(Q)) && rhinoPoints.Count == 2)
            {
                target = (Q)(object)new GH_Line(new Rhino.Geometry.Line(rhinoPoints[0], rhinoPoints[1]));
                return true;
            }

            if (typeof(GH_Vector).IsAssignableFrom(typeof(Q)) && rhinoPoints.Count == 2)
            {
                // The vector runs from the first point to the second; a line from (0,0,0) to
                // (1000,0,0) yields the vector (1000,0,0).
                target = (Q)(object)new GH_Vector(new Rhino.Geometry.Vector3d(rhinoPoints[1] - rhinoPoints[0]));
                return true;
            }

            // A curve is produced for any point count, so this wins over the plane and generic
            // branches whenever the target accepts GH_Curve.
            if (typeof(GH_Curve).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Curve(new Rhino.Geometry.Polyline(rhinoPoints).ToNurbsCurve());
                return true;
            }

            // A plane is produced only when TryGetPlane finds one for the polyline; two collinear
            // points give no plane, so the cast falls through.
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)) && new Rhino.Geometry.Polyline(rhinoPoints).ToNurbsCurve().TryGetPlane(out Rhino.Geometry.Plane plane))
            {
                target = (Q)(object)new GH_Plane(plane);
                return true;
            }


            // Other geometric targets get the same polyline curve; an exception while building it
            // is swallowed and the base cast is tried instead.
            if (typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                try
                {
                    target = (Q)(object)new GH_Curve(new Rhino.Geometry.Polyline(rhinoPoints).ToNurbsCurve());
                    return true;
                }
                catch { }
            }

            return base.CastTo(ref target);
        }

        public override string ToString()
        {
            if (Value == null) return "No value";
            if (Value is ControlPoint) return "Point";
            if (!(Value is ControlPolycurve))
            {
                // "0.##" rounds to at most two decimals and drops trailing zeros: a length of
                // 1234.567 shows "Line(L:1234.57 mm)", and 1500 shows "Line(L:1500 mm)".
                return "Line(L:" + (Value as ControlLine).Line.Length().ToString("0.##") + " mm)";
            }
            else
            {
                return "Polyline curve";
            }
        }

        public override string TypeDescription
        {
            get
            {
                // With no value, the full ControlPolycurve type name is reported.
                if (Value == null) return typeof(ControlPolycurve).ToString();
                return Value.GetType().ToString();
            }
        }
        public override string TypeName
        {
            get
            {
                // With no value, the short ControlPolycurve name is used, matching the fallback of
                // TypeDescription.
                if (Value == null) return typeof(ControlPolycurve).ToShortString();
                return Value.GetType().ToShortString();
            }
        }
    }
}
