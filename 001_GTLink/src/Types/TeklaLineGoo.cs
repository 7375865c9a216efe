/*
 * Wraps a Tekla ControlLine as Grasshopper data. CastFrom turns Grasshopper lines, straight curves
 * and Tekla line segments into a new control line, inserts it into the model and sets
 * InsertedFromGoo. An existing ControlLine is wrapped without being inserted again. CastTo turns
 * the wrapped line back into Rhino lines, vectors, curves or planes, and falls back to the base
 * casts for anything else.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Types
{
    public class TeklaLineGoo : TeklaModelObjectGoo
    {
        /// <summary>
        /// Set when CastFrom inserted a new control line into the model instead of wrapping an
        /// existing one.
        /// </summary>
        public bool InsertedFromGoo = false;
        public TeklaLineGoo()
        {
        }

        public TeklaLineGoo(ControlLine controlLine) : base(controlLine)
        {
            this.Value = controlLine;
        }

        public override bool CastFrom(object source)
        {
            GH_Line line = source as GH_Line;
            if (line != null)
            {
                Point p1 = line.Value.From.GetTeklaPoint();
                Point p2 = line.Value.To.GetTeklaPoint();
                Value = new ControlLine(new LineSegment(p1, p2), false);
                // Insert adds the line to the Tekla model during the cast, so each cast of a
                // Grasshopper line creates a new model object.
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }
            GH_Curve curve = source as GH_Curve;
            // Only straight curves are accepted, and just their start and end points are used.
            if (curve != null && curve.Value.IsLinear())
            {
                Point p1 = curve.Value.PointAtStart.GetTeklaPoint();
                Point p2 = curve.Value.PointAtEnd.GetTeklaPoint();
                Value = new ControlLine(new LineSegment(p1, p2), false);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }
            LineSegment tLine = source as LineSegment;
            if(tLine != null)
            {
                Value = new ControlLine(tLine, false);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }
            ControlLine tLine2 = source as ControlLine;
            // An existing control line is wrapped as it is: it is not inserted, and
            // InsertedFromGoo keeps its current value.
            if (tLine2 != null)
            {
                Value = tLine2;
                return true;
            }
            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            ControlLine controlLine = Value as ControlLine;
            // Values that are not control lines, null included, fall back to the base casts.
            if (controlLine == null)
                return base.CastTo<Q>(ref target);
            var s = controlLine.Line.StartPoint.GetRhinoPoint();
            var e = controlLine.Line.EndPoint.GetRhinoPoint();

            if (typeof(GH_Line).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Line(new Rhino.Geometry.Line(s, e));
                return true;
            }
            if (typeof(GH_Vector).IsAssignableFrom(typeof(Q)))
            {
                // The vector runs from start to end, so (0,0,0) to (1000,0,0) gives (1000,0,0),
                // whose length is the line length.
                target = (Q)(object)new GH_Vector(new Rhino.Geometry.Vector3d(e - s));
                return true;
            }
            if (typeof(GH_Curve).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Curve(new Rhino.Geometry.Line(s, e).ToNurbsCurve());
                return true;
            }
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)))
            {
                // The plane sits at the start point, and its normal points along the line.
                target = (Q)(object)new GH_Plane(new Rhino.Geometry.Plane(s, new Rhino.Geometry.Vector3d(e - s)));
                return true;
            }
            // Any other geometric target gets a GH_Line; if the cast to Q throws, the error is
            // swallowed and the base casts are tried.
            if(typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                try
                {
                    target = (Q)(object)new GH_Line(new Rhino.Geometry.Line(s, e));
                    return true;
                }
                catch
                {
                }
            }
            return base.CastTo<Q>(ref target);
        }

        public override string ToString()
        {
            if (this.Value == null)
                return "No value";
            else
                return "Line(L:" + ((ControlLine)Value).Line.Length().ToString("0.##") + " mm)";
        }

        /// <summary>
        /// When there is no value, the ControlLine type is reported.
        /// </summary>
        public override string TypeDescription => Value == null ? typeof(ControlLine).ToString() : Value.GetType().ToString();

        public override string TypeName => Value == null ? typeof(ControlLine).ToShortString() : Value.GetType().ToShortString();
    }
}
