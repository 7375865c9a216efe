// gh-host: the values of a definition line, read into what Grasshopper and Tekla hold.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace GrasshopperHost
{
    public static class Values
    {
        private const string Number = @"\s*(-?[\d.eE+-]+)\s*";
        private static readonly Regex PointText = new Regex($@"^\({Number},{Number},{Number}\)$");
        private static readonly Regex VectorText = new Regex($@"^<{Number},{Number},{Number}>$");

        /// <summary>The items of a list: ';' separates them, except inside quotes.</summary>
        public static IEnumerable<string> Split(string text)
        {
            var items = new List<string>();
            bool quoted = false;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i < text.Length && text[i] == '"')
                    quoted = !quoted;
                if (i == text.Length || (text[i] == ';' && !quoted))
                {
                    string item = text.Substring(start, i - start).Trim();
                    if (item.Length > 0)
                        items.Add(item);
                    start = i + 1;
                }
            }
            return items;
        }

        /// <summary>A number, true/false, a point, vector, line, polyline, plane, box, planar surface, arc, circle, mesh, or text (quotes optional).</summary>
        public static object Parse(string text)
        {
            text = text.Trim();
            if (text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\""))
                return text.Substring(1, text.Length - 2);
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int integer))
                return integer;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return number;
            if (bool.TryParse(text, out bool boolean))
                return boolean;
            if (PointText.IsMatch(text))
                return Point(text);
            if (VectorText.IsMatch(text))
                return Vector(text);
            string[] words = text.Split(new[] { ' ' }, 2);
            if ((words[0] == "arc" || words[0] == "circle") && words.Length == 2)
            {
                string[] parts = Tokens(words[1]);
                var arc = new Arc(Point(parts[0]), Point(parts[1]), Point(parts[2]));
                return words[0] == "arc" ? (object)arc : new Circle(arc);
            }
            if (words[0] == "mesh" && words.Length == 2 && Parse(words[1]) is Polyline meshOutline)
                return Mesh.CreateFromClosedPolyline(meshOutline) ?? throw new FormatException($"{text} is not a closed outline");
            if (words[0] == "plane" && words.Length == 2)
            {
                string[] parts = Tokens(words[1]);
                return new Plane(Point(parts[0]), Vector(parts[1]), Vector(parts[2]));
            }
            if (words[0] == "box" && words.Length == 2)
            {
                string[] parts = Tokens(words[1]);
                return new Box(Plane.WorldXY, new[] { Point(parts[0]), Point(parts[1]) });
            }
            if (words[0] == "surface" && words.Length == 2 && Parse(words[1]) is Polyline outline)
                return Brep.CreatePlanarBreps(new PolylineCurve(outline), 0.001)?.FirstOrDefault() ?? throw new FormatException($"{text} is not a closed planar outline");
            string[] corners = text.Split(new[] { ")-(" }, StringSplitOptions.None);
            if (corners.Length > 1 && corners.All(c => PointText.IsMatch("(" + c.Trim('(', ')') + ")")))
            {
                List<Point3d> points = corners.Select(c => Point("(" + c.Trim('(', ')') + ")")).ToList();
                return points.Count == 2 ? (object)new Line(points[0], points[1]) : new Polyline(points);
            }
            return text;
        }

        /// <summary>A value as the goo an input holds, cast as Grasshopper casts it (the input's preferred cast first).</summary>
        public static IGH_Goo ToGoo(object value, Type gooType, Func<IGH_Goo, IGH_Goo> preferredCast = null)
        {
            IGH_Goo natural = Natural(value);
            if (gooType.IsInstanceOfType(natural))
                return natural;
            IGH_Goo preferred = preferredCast?.Invoke(natural);
            if (preferred != null)
                return preferred;
            if (gooType.IsAbstract || gooType.IsInterface)
                throw new InvalidOperationException($"can't give {value} to an input of {gooType.Name}");
            var goo = (IGH_Goo)Activator.CreateInstance(gooType);
            if (goo.CastFrom(natural) || goo.CastFrom(value))
                return goo;
            throw new InvalidOperationException($"{value} can't be cast to {goo.TypeName}");
        }

        /// <summary>An object in Tekla by its ID or GUID, or a point.</summary>
        public static object ParseTekla(string text)
        {
            text = text.Trim();
            if (int.TryParse(text, out int id))
                return new Tekla.Structures.Identifier(id);
            if (Guid.TryParse(text, out Guid guid))
                return new Tekla.Structures.Identifier(guid);
            Point3d point = Point(text);
            return new Tekla.Structures.Geometry3d.Point(point.X, point.Y, point.Z);
        }

        private static IGH_Goo Natural(object value)
        {
            switch (value)
            {
                case int i: return new GH_Integer(i);
                case double d: return new GH_Number(d);
                case bool b: return new GH_Boolean(b);
                case Point3d p: return new GH_Point(p);
                case Vector3d v: return new GH_Vector(v);
                case Line l: return new GH_Line(l);
                case Polyline p: return new GH_Curve(new PolylineCurve(p));
                case Arc a: return new GH_Arc(a);
                case Circle c: return new GH_Circle(c);
                case Mesh m: return new GH_Mesh(m);
                case Plane p: return new GH_Plane(p);
                case Box b: return new GH_Box(b);
                case Brep b: return new GH_Brep(b);
                default: return new GH_String(value.ToString());
            }
        }

        private static string[] Tokens(string text) =>
            Regex.Matches(text, @"\([^)]*\)|<[^>]*>").Cast<Match>().Select(m => m.Value).ToArray();

        private static Point3d Point(string text)
        {
            Match m = PointText.Match(text.Trim());
            if (!m.Success)
                throw new FormatException($"{text} is not a point");
            return new Point3d(Double(m.Groups[1]), Double(m.Groups[2]), Double(m.Groups[3]));
        }

        private static Vector3d Vector(string text)
        {
            Match m = VectorText.Match(text.Trim());
            if (!m.Success)
                throw new FormatException($"{text} is not a vector");
            return new Vector3d(Double(m.Groups[1]), Double(m.Groups[2]), Double(m.Groups[3]));
        }

        private static double Double(Group group) => double.Parse(group.Value, CultureInfo.InvariantCulture);
    }
}
