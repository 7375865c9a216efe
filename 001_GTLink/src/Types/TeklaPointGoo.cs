/*
 * Wraps a Tekla control point as Grasshopper data, converting Rhino points, Tekla points and
 * control points into it and turning it back into Rhino points or planes. Building from a bare
 * coordinate creates and inserts a new ControlPoint into the Tekla model, while an existing
 * ControlPoint is only wrapped. CastFrom first unwraps known goo containers, then tries each
 * source type in turn, and falls back to the base class.
 */
using System.Diagnostics.Contracts;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaPointGoo : TeklaModelObjectGoo
    {
        /// <summary>
        /// Set only by CastFrom when it inserted a new control point, so callers can tell created
        /// points from existing ones; the point constructor also inserts but leaves this false.
        /// </summary>
        public bool InsertedFromGoo = false;

        public TeklaPointGoo() { }

        public TeklaPointGoo(ControlPoint point) 
        {
            Value = point;
        }

        public TeklaPointGoo(Tekla.Structures.Geometry3d.Point point)
        {
            Value = new ControlPoint(point);
            Value.Insert();
        }

        public override bool CastFrom(object source)
        {
            // Unwrapping first lets the type checks below see the inner value of a goo that holds
            // a point or a model object.
            if(source is GH_Goo<Tekla.Structures.Geometry3d.Point>)
                source = (source as GH_Goo<Tekla.Structures.Geometry3d.Point>).Value;

            else if (source is GH_Goo<ControlPoint>)
                source = (source as GH_Goo<ControlPoint>).Value;

            else if (source is GH_Goo<ModelObject>)
                source = (source as GH_Goo<ModelObject>).Value;

            if (source is GH_Point rhinoPoint)
            {
                Value = new ControlPoint(rhinoPoint.Value.GetTeklaPoint());
                Value.Insert();
                InsertedFromGoo = true;
                return true;
                
            }

            if (source is Tekla.Structures.Geometry3d.Point point)
            {
                Value = new ControlPoint(point);
                Value.Insert();
                InsertedFromGoo = true;
                return true;
            }

            if (source is ControlPoint p)
            {
                Value = p;
                return true;
            }

            // Any model object that is not a control point is refused here instead of being passed
            // to the base cast.
            if (source is ModelObject)
                return false;

            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)))
            {
                // The plane sits at the point with its normal along world Z.
                target = (Q)(object)new GH_Plane(new Rhino.Geometry.Plane((Value as ControlPoint).Point.GetRhinoPoint(), new Vector3d(0, 0, 1)));
                return true;
            }

            if (typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Point((Value as ControlPoint).Point.GetRhinoPoint());
                return true;
            }

            return base.CastTo(ref target);
        }
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            return (Value as ControlPoint).Point.ToString();
        }

        public override string TypeDescription
        {
            get
            {
                if(Value==null)
                    return typeof(ControlPoint).ToString();

                return Value.GetType().ToString();
            }
        }

        public override string TypeName
        {
            get
            {
                if(Value==null)
                    return typeof(ControlPoint).ToShortString();

                return Value.GetType().ToShortString();
            }
        }
    }
}
