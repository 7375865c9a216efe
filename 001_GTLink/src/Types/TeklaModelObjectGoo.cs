/*
 * Wraps any Tekla ModelObject as Grasshopper goo and controls how it converts to other Grasshopper
 * types. Casting to GH_Guid yields the object's GUID. Casting to other goo types first turns Tekla
 * control geometry (arcs, circles, lines, planes, points and polycurves) into the matching
 * Rhino-based goo, then lets that goo or the target finish the conversion. Display names use the
 * part type for beams, polybeams and contour plates, and the short class name otherwise.
 */
using System;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Geometry3d;

namespace GTLink.Types
{
    using Beam = Tekla.Structures.Model.Beam;
    using ContourPlate = Tekla.Structures.Model.ContourPlate;
    using PolyBeam = Tekla.Structures.Model.PolyBeam;
    using ModelObject = Tekla.Structures.Model.ModelObject;
    using ControlArc = Tekla.Structures.Model.ControlArc;
    using ControlLine = Tekla.Structures.Model.ControlLine;
    using ControlPlane = Tekla.Structures.Model.ControlPlane;
    using ControlPoint = Tekla.Structures.Model.ControlPoint;
    using ControlPolycurve = Tekla.Structures.Model.ControlPolycurve;
    using ControlCircle = Tekla.Structures.Model.ControlCircle;
    using Line = Tekla.Structures.Geometry3d.Line;

    using Rhino;
    using Rhino.Geometry;
    using GTLink.Tools;

    public class TeklaModelObjectGoo : GH_Goo<ModelObject>
    {
        public TeklaModelObjectGoo() { }

        public TeklaModelObjectGoo(ModelObject modelObject) : base(modelObject)
        {
            Value = modelObject;
        }

        /// <summary>
        /// Hands back this same instance, so a duplicated item shares its Value with the original.
        /// </summary>
        public override IGH_Goo Duplicate() {
            return this;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override bool CastFrom(object source)
        {
            if(source is ModelObject)
            {
                Value =source as ModelObject;
                return true;
            }

            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // This check runs before the geometry branch because GH_Guid is also an IGH_Goo; GUID
            // targets therefore get the Tekla identifier instead of geometry.
            if (typeof(GH_Guid).IsAssignableFrom(typeof(Q)))
            {
                var guid = new GH_Guid(Value.Identifier.GUID);
                target = (Q)(object)guid;
                return true;
            }

            if(typeof(IGH_Goo).IsAssignableFrom(typeof(Q)))
            {
                IGH_Goo goo = null;

                // Only these control-object types get a geometry wrapper. For anything else, such
                // as a Beam, goo stays null and the base cast runs.
                if(Value is ControlArc)
                {
                    goo = new GH_Arc((Value as ControlArc).Geometry.GetRhinoArc());
                }
                else if(Value is ControlCircle)
                {
                    goo = new GH_Circle((Value as ControlCircle).GetRhinoCircle());
                }
                else if(Value is ControlLine)
                {
                    goo = new GH_Line((Value as ControlLine).Line.GetRhinoLine());
                }
                else if (Value is ControlPlane)
                {
                    goo = new GH_Plane((Value as ControlPlane).Plane.GetRhinoPlane());
                }
                else if(Value is ControlPoint)
                {
                    goo = new GH_Point((Value as ControlPoint).Point.GetRhinoPoint());
                }
                else if(Value is ControlPolycurve)
                {
                    goo = new GH_Curve((Value as ControlPolycurve).Geometry.GetRhinoPolyCurve());
                }

                if(goo != null)
                {
                    // Hands the wrapper over directly when the target type already accepts it, for
                    // example when Q is GH_Point and Value is a ControlPoint.
                    if (typeof(Q).IsAssignableFrom(goo.GetType()))
                    {
                        target = (Q)(object)goo;
                        return true;
                    }
                    // CastTo with an out argument always overwrites target, even when it fails, so
                    // the caller's target is saved first and restored before trying the reverse
                    // route through its CastFrom. For example, a ControlLine asked for GH_Curve
                    // gives a GH_Line that is not a GH_Curve, so the GH_Line is asked to cast
                    // itself first.
                    var targetGoo = target;
                    if (goo.CastTo(out target))
                        return true;
                    target = targetGoo;
                    return (target as IGH_Goo).CastFrom(goo);
                }
            }

            return base.CastTo(ref target);
        }

        public override string ToString()
        {
            if (Value == null)
                return "No value";

            // Beams, polybeams and contour plates show their Type value passed through
            // EnumHelpers.ToTitleCase instead of a class name.
            if (Value is Beam beam)
            {
                return EnumHelpers.ToTitleCase(beam.Type);
            }

            if (Value is PolyBeam polyBeam)
            {
                return EnumHelpers.ToTitleCase(polyBeam.Type);
            }

            if (Value is ContourPlate plate)
            {
                return EnumHelpers.ToTitleCase(plate.Type);
            }

            return Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get
            {
                // Gives the full type name of the wrapped object, or of ModelObject when empty;
                // TypeName below gives the short forms of the same names.
                if (Value == null)
                    return typeof(ModelObject).ToString();

                return Value.GetType().ToString();
            }
        }

        public override string TypeName
        {
            get
            {
                if (Value == null)
                    return typeof(ModelObject).ToShortString();

                return Value.GetType().ToShortString();
            }
        }      
    }
}
