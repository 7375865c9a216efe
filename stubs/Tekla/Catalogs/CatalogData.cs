// Part of the Tekla Structures stand-in: the catalog, read at first use from Catalog.txt (embedded in the assembly).
// Shapes inserted and profiles imported in the session are kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace Tekla.Structures.Catalogs
{
    internal static class CatalogData
    {
        internal class Profile
        {
            internal string Name;
            internal string Type;
            internal double[] Dimensions;
            internal List<Point> Outline;
            internal List<List<Point>> Holes;
            /// <summary>An imported profile's cross sections, each at its relative location along the part (the first is the
            /// profile's own outline and holes); a section's name is its cross section's.</summary>
            internal List<Profile> Sections;
            internal double Location;
        }

        internal static readonly object Lock = new object();
        internal static readonly List<Profile> Profiles = new List<Profile>();
        internal static readonly Dictionary<string, string> Parametric = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<string> Materials = new List<string>();
        internal static readonly List<BoltItem> Bolts = new List<BoltItem>();
        internal static readonly List<RebarItem> Rebars = new List<RebarItem>();
        internal static readonly List<ShapeItem> Shapes = new List<ShapeItem>();
        internal static readonly List<ComponentItem> Components = new List<ComponentItem>();
        /// <summary>The names of the shapes the file holds (the others were added since).</summary>
        internal static readonly HashSet<string> FileShapes;

        static CatalogData()
        {
            using (Stream stream = typeof(CatalogData).Assembly.GetManifestResourceStream("Tekla.Structures.Catalogs.Catalog.txt"))
            using (var reader = new StreamReader(stream))
                for (string line; (line = reader.ReadLine()) != null;)
                    if (line.Trim().Length > 0 && !line.StartsWith("#"))
                        Read(line.Split(';').Select(f => f.Trim()).ToArray());
            FileShapes = new HashSet<string>(Shapes.Select(s => s.Name));
        }

        private static void Read(string[] f)
        {
            switch (f[0])
            {
                case "profile": Profiles.Add(new Profile { Name = f[1], Type = f[2], Dimensions = Numbers(f[3], ' ') }); break;
                case "parametric": Parametric[f[1]] = f[2]; break;
                case "material": Materials.Add(f[1]); break;
                case "bolt": Bolts.AddRange(Numbers(f[2], ' ').Select(s => new BoltItem { Standard = f[1], Size = s })); break;
                case "rebar": Rebars.Add(new RebarItem { Grade = f[1], Size = f[2], BendRadius = Numbers(f[3], ' ')[0] }); break;
                case "shape":
                    double[] box = Numbers(f[2], ' ');
                    var shape = new ShapeItem { Name = f[1], ShapeFacetedBrep = Box(box[0], box[1], box[2]) };
                    shape.Fingerprint = Polymesh.Fingerprint(shape.ShapeFacetedBrep);
                    Shapes.Add(shape);
                    break;
                case "component":
                    Components.Add(new ComponentItem
                    {
                        Name = f[1], Number = int.Parse(f[2], CultureInfo.InvariantCulture),
                        Type = (ComponentItem.ComponentTypeEnum)Enum.Parse(typeof(ComponentItem.ComponentTypeEnum), f[3]),
                        UIName = f[4], AttributeFileExtension = f[5],
                        InputTypes = f.Length > 6 ? f[6].Split(' ').Select(t => (InputItem.InputTypeEnum)Enum.Parse(typeof(InputItem.InputTypeEnum), t)).ToList() : null
                    });
                    break;
            }
        }

        internal static double[] Numbers(string text, params char[] separators) =>
            text.Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>The library profile of this name, or a parametric one (prefix and dimensions); null when there is none.</summary>
        internal static Profile FindProfile(string name, bool library, bool parametric)
        {
            name = name?.Trim() ?? string.Empty;
            lock (Lock)
            {
                Profile found = library ? Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) : null;
                if (found != null || !parametric)
                    return found;
            }
            string prefix = new string(name.TakeWhile(c => !char.IsDigit(c)).ToArray());
            if (!Parametric.TryGetValue(prefix, out string type))
                return null;
            double[] dimensions;
            try
            {
                dimensions = Numbers(name.Substring(prefix.Length), '*', 'X', 'x');
            }
            catch (FormatException)
            {
                return null;
            }
            int count = type == "D" ? 1 : 2;
            return dimensions.Length == count && dimensions.All(d => d > 0)
                ? new Profile { Name = name, Type = type, Dimensions = dimensions }
                : null;
        }

        /// <summary>The cross section of the profile, centred on its middle: width along X, height along Y.</summary>
        internal static void Section(Profile p, out List<Point> outline, out List<List<Point>> holes)
        {
            double[] d = p.Dimensions;
            holes = new List<List<Point>>();
            switch (p.Type)
            {
                case "I":
                    double h = d[0] / 2, b = d[1] / 2, w = d[2] / 2, t = d[3];
                    outline = Points(-b, -h, b, -h, b, -h + t, w, -h + t, w, h - t, b, h - t, b, h, -b, h, -b, h - t, -w, h - t, -w, -h + t, -b, -h + t);
                    break;
                case "RHS":
                    outline = Rectangle(d[1], d[0]);
                    holes.Add(Rectangle(d[1] - 2 * d[2], d[0] - 2 * d[2]));
                    break;
                case "CHS":
                    outline = Circle(d[0]);
                    holes.Add(Circle(d[0] - 2 * d[1]));
                    break;
                case "D": outline = Circle(d[0]); break;
                case "PL": outline = Rectangle(d[0], d[1]); break;
                case "RECT": outline = Rectangle(d[1], d[0]); break;
                default:
                    outline = p.Outline.Select(q => new Point(q)).ToList();
                    holes = p.Holes.Select(hole => hole.Select(q => new Point(q)).ToList()).ToList();
                    break;
            }
        }

        private static List<Point> Points(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Point(xy[2 * i], xy[2 * i + 1])).ToList();

        private static List<Point> Rectangle(double width, double height) =>
            Points(-width / 2, -height / 2, width / 2, -height / 2, width / 2, height / 2, -width / 2, height / 2);

        private static List<Point> Circle(double diameter) =>
            Enumerable.Range(0, 24).Select(i => new Point(diameter / 2 * Math.Cos(i * Math.PI / 12), diameter / 2 * Math.Sin(i * Math.PI / 12))).ToList();

        /// <summary>A box from the origin to (x, y, z), its six faces facing out.</summary>
        private static FacetedBrep Box(double x, double y, double z)
        {
            var v = new List<Vector>();
            for (int i = 0; i < 8; i++)
                v.Add(new Vector((i & 1) * x, (i >> 1 & 1) * y, (i >> 2 & 1) * z));
            int[][] faces =
            {
                new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
                new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 }
            };
            return new FacetedBrep(v.ToArray(), faces, new Dictionary<int, int[][]>());
        }
    }
}
