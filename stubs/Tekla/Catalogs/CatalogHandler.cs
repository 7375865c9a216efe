// Stand-in for Tekla Structures' CatalogHandler: the catalogs of the model open in Tekla (the stand-in's catalog).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Catalogs
{
    public class CatalogHandler
    {
        public bool GetConnectionStatus() => StandIn.TeklaHost.IsModelOpen;

        public ProfileItemEnumerator GetLibraryProfileItems() =>
            new ProfileItemEnumerator(Snapshot(CatalogData.Profiles).Select(p => new LibraryProfileItem { ProfileName = p.Name }));

        public MaterialItemEnumerator GetMaterialItems() =>
            new MaterialItemEnumerator(CatalogData.Materials.Select(m => new MaterialItem { MaterialName = m }));

        public BoltItemEnumerator GetBoltItems() =>
            new BoltItemEnumerator(CatalogData.Bolts.Select(b => new BoltItem { Standard = b.Standard, Size = b.Size }));

        public RebarItemEnumerator GetRebarItems() =>
            new RebarItemEnumerator(CatalogData.Rebars.Select(r => new RebarItem { Grade = r.Grade, Size = r.Size, BendRadius = r.BendRadius }));

        public ShapeItemEnumerator GetShapeItems() => new ShapeItemEnumerator(Snapshot(CatalogData.Shapes).Select(s => s.Copy()));

        public ComponentItemEnumerator GetComponentItems() =>
            new ComponentItemEnumerator(CatalogData.Components.Select(c => c.Copy()));

        /// <summary>Adds the profiles of the .lis files in the folder to the catalog: each with its cross sections (the
        /// sub types and their locations), each cross section's outline points and holes (from point 1001 on).</summary>
        public bool ImportLibraryProfileItems(string folderPath)
        {
            foreach (string file in Directory.GetFiles(folderPath, "*.lis"))
            {
                string[] parts = Regex.Split(File.ReadAllText(file), "CROSS_SECTION_NAME\\s*=\\s*");
                string name = Regex.Match(parts[0], "PROFILE_NAME\\s*=\\s*\"([^\"]*)\"").Groups[1].Value;
                var sections = new List<CatalogData.Profile>();
                foreach (Match sub in Regex.Matches(parts[0], "SUB_TYPE\\s*=\\s*\"([^\"]*)\";\\s*COORDINATE\\s*=\\s*([-\\d.,E+]+);"))
                {
                    string points = parts.Skip(1).FirstOrDefault(p => p.StartsWith("\"" + sub.Groups[1].Value + "\""));
                    var loops = new SortedDictionary<int, List<Point>>();
                    foreach (Match m in Regex.Matches(points ?? "", @"POINT_NUMBER\s*=\s*(\d+);\s*\{\s*POINT_X\s*=\s*([-\d.,E+]+);\s*POINT_Y\s*=\s*([-\d.,E+]+);"))
                    {
                        int number = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                        if (!loops.ContainsKey(number / 1000))
                            loops[number / 1000] = new List<Point>();
                        loops[number / 1000].Add(new Point(Number(m.Groups[2].Value), Number(m.Groups[3].Value)));
                    }
                    if (!loops.ContainsKey(0))
                        return false;
                    sections.Add(new CatalogData.Profile
                    {
                        Name = sub.Groups[1].Value, Location = Number(sub.Groups[2].Value), Outline = loops[0],
                        Holes = loops.Where(l => l.Key > 0).Select(l => l.Value).ToList()
                    });
                }
                if (name.Length == 0 || sections.Count == 0)
                    return false;
                lock (CatalogData.Lock)
                {
                    CatalogData.Profiles.RemoveAll(p => p.Name == name);
                    CatalogData.Profiles.Add(new CatalogData.Profile
                    {
                        Name = name, Type = "POINTS", Outline = sections[0].Outline, Holes = sections[0].Holes, Sections = sections
                    });
                }
            }
            return true;
        }

        private static double Number(string text) => double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);

        private static List<T> Snapshot<T>(List<T> items)
        {
            lock (CatalogData.Lock)
                return items.ToList();
        }
    }
}
