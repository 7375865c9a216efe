// Stand-in for Grasshopper's conversion rules (GH_Convert): how values and goo cast into one another.
using System;
using System.Drawing;
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    /// <summary>Lets the kernel call a goo's CastTo with a target it made itself.</summary>
    internal interface IGooCastTo
    {
        bool CastToRef<Q>(ref Q target);
    }

    internal static class GooConvert
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static object Unwrap(object o) => o is IGH_Goo g ? g.ScriptVariable() : o;

        internal static bool ToDouble(object o, out double d)
        {
            o = Unwrap(o);
            d = 0;
            switch (o)
            {
                case bool b: d = b ? 1 : 0; return true;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float, Inv, out d);
                case IConvertible c when o is double || o is float || o is decimal || o is int || o is long || o is short || o is byte || o is Enum:
                    d = c.ToDouble(Inv);
                    return true;
                default: return false;
            }
        }

        internal static bool ToInt32(object o, out int i)
        {
            i = 0;
            if (Unwrap(o) is int n)
                i = n;
            else if (ToDouble(o, out double d) && !double.IsNaN(d) && Math.Abs(d) <= int.MaxValue)
                i = (int)Math.Round(d, MidpointRounding.AwayFromZero);
            else
                return false;
            return true;
        }

        internal static bool ToBoolean(object o, out bool b)
        {
            o = Unwrap(o);
            b = false;
            if (o is bool v)
                b = v;
            else if (o is string s && bool.TryParse(s.Trim(), out v))
                b = v;
            else if (ToDouble(o, out double d))
                b = d != 0;
            else
                return false;
            return true;
        }

        internal static bool ToText(object o, out string s)
        {
            object v = Unwrap(o);
            s = v is string str ? str
                : v is IFormattable f && (v is double || v is float || v is decimal || v is int || v is long) ? f.ToString(null, Inv)
                : v is bool b ? (b ? "True" : "False")
                : o?.ToString();
            return s != null;
        }

        /// <summary>A fresh goo of type Q, or default when Q is not a goo that can be made.</summary>
        internal static Q Instantiate<Q>()
        {
            Type t = typeof(Q);
            if (!typeof(IGH_Goo).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || t.GetConstructor(Type.EmptyTypes) == null)
                return default(Q);
            return (Q)Activator.CreateInstance(t);
        }

        /// <summary>Casts data to Q as Grasshopper does: Q itself, the data's own CastTo, Q's CastFrom,
        /// number/text/boolean conversion, then raw values wrapped in their goo.</summary>
        internal static bool TryCast<Q>(object data, ref Q target)
        {
            if (data == null)
                return false;
            if (data is Q same)
            {
                target = same;
                return true;
            }
            if (data is IGooCastTo own)
            {
                Q t = Instantiate<Q>();
                if (own.CastToRef(ref t))
                {
                    target = t;
                    return true;
                }
            }
            Q made = Instantiate<Q>();
            if (made is IGH_Goo goo && goo.CastFrom(data))
            {
                target = made;
                return true;
            }
            object v = Unwrap(data);
            object r = null;
            Type type = Nullable.GetUnderlyingType(typeof(Q)) ?? typeof(Q);
            if (v is Q raw)
                r = raw;
            else if (type == typeof(double) && ToDouble(v, out double d))
                r = d;
            else if (type == typeof(int) && ToInt32(v, out int i))
                r = i;
            else if (type.IsEnum && ToInt32(v, out i))
                r = Enum.ToObject(type, i);
            else if (type == typeof(bool) && ToBoolean(v, out bool b))
                r = b;
            else if (type == typeof(string) && ToText(data, out string s))
                r = s;
            else if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) && ToGoo(v) is Q wrapped)
                r = wrapped;
            else if (GooFor(type) is IGH_Goo g && g.CastFrom(data) && g.ScriptVariable() is Q viaGoo)
                r = viaGoo;
            if (r == null)
                return false;
            target = (Q)r;
            return true;
        }

        /// <summary>An empty goo of the kind that holds values of type t, so raw targets cast through it.</summary>
        private static IGH_Goo GooFor(Type t)
        {
            if (t == typeof(Curve))
                return new GH_Curve();
            if (t == typeof(Brep))
                return new GH_Brep();
            if (t == typeof(Mesh))
                return new GH_Mesh();
            if (t == typeof(Surface))
                return new GH_Surface();
            if (!t.IsValueType || t.IsPrimitive || t.IsEnum)
                return null;
            var goo = ToGoo(Activator.CreateInstance(t));
            return goo is GH_ObjectWrapper ? null : goo;
        }

        /// <summary>Wraps a raw value in the goo Grasshopper uses for it.</summary>
        internal static IGH_Goo ToGoo(object v)
        {
            switch (v)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case decimal m: return new GH_Number((double)m);
                case int i: return new GH_Integer(i);
                case long l: return new GH_Integer((int)l);
                case short sh: return new GH_Integer(sh);
                case string s: return new GH_String(s);
                case bool b: return new GH_Boolean(b);
                case Guid id: return new GH_Guid(id);
                case Color c: return new GH_Colour(c);
                case Interval iv: return new GH_Interval(iv);
                case Point3d p: return new GH_Point(p);
                case Vector3d vec: return new GH_Vector(vec);
                case Plane pl: return new GH_Plane(pl);
                case Line ln: return new GH_Line(ln);
                case Arc a: return new GH_Arc(a);
                case Circle ci: return new GH_Circle(ci);
                case Rectangle3d r: return new GH_Rectangle(r);
                case Box bx: return new GH_Box(bx);
                case Curve cv: return new GH_Curve(cv);
                case Brep br: return new GH_Brep(br);
                case Mesh me: return new GH_Mesh(me);
                case Surface sf: return new GH_Surface(sf);
                // Any type not listed, a Polyline among them, is wrapped as a plain object in this
                // stub, whereas Grasshopper wraps a Polyline as curve goo.
                default: return new GH_ObjectWrapper(v);
            }
        }
    }
}
