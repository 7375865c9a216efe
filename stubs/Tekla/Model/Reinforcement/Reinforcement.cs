// Stand-in for Tekla Structures' Reinforcement: the base of single bars, bar groups, meshes and strands.
// Tekla takes it in only with a grade and size of its catalog. Its solid is a square prism as wide as the bar size
// (10 mm when the size is not a number) along each bar.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class Reinforcement : ModelObject
    {
        public enum RebarOffsetTypeEnum
        {
        }

        public ModelObject Father { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Grade { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
        public int Class { get; set; }
        public NumberingSeries NumberingSeries { get; set; } = new NumberingSeries();
        public ArrayList RadiusValues { get; set; } = new ArrayList();
        public RebarHookData StartHook { get; } = new RebarHookData();
        public RebarHookData EndHook { get; } = new RebarHookData();
        public ArrayList OnPlaneOffsets { get; set; } = new ArrayList();
        public double FromPlaneOffset { get; set; }
        public RebarOffsetTypeEnum StartPointOffsetType { get; set; }
        public double StartPointOffsetValue { get; set; }
        public RebarOffsetTypeEnum EndPointOffsetType { get; set; }
        public double EndPointOffsetValue { get; set; }

        public Solid GetSolid() => new Solid(Prisms.Along(Bars(),
            double.TryParse(Size, NumberStyles.Float, CultureInfo.InvariantCulture, out double size) && size > 0 ? size : 10));

        /// <summary>What Tekla needs of a reinforcement to take it into the model: a grade and size of the catalog, and a bar.</summary>
        internal bool Acceptable() => Catalogs.CatalogData.Rebars.Any(r => string.Equals(r.Grade, Grade, System.StringComparison.OrdinalIgnoreCase)
            && r.Size == Size) && Bars().Any(b => b.Count > 1);

        public override bool Insert() => Acceptable() && base.Insert();

        public override bool Modify() => Acceptable() && base.Modify();

        /// <summary>The polyline of each bar.</summary>
        internal virtual IEnumerable<IList<Point>> Bars() => Enumerable.Empty<IList<Point>>();

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };

        internal override IEnumerable<Point> ExtentPoints() => Bars().SelectMany(b => b);
    }
}
