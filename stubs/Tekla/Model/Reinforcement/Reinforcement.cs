// Stand-in for Tekla Structures' Reinforcement: the base of single bars, bar groups, meshes and strands.
// Tekla takes it in only with a grade and size of its catalog. Its solid is a square prism as wide as the bar size
// (10 mm when the size is not a number) along each bar.
using System;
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
            OFFSET_TYPE_COVER_THICKNESS,
            OFFSET_TYPE_LEG_LENGTH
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

        public Solid GetSolid() => new Solid(Prisms.Along(Laid(),
            double.TryParse(Size, NumberStyles.Float, CultureInfo.InvariantCulture, out double size) && size > 0 ? size : 10));

        /// <summary>What Tekla needs of a reinforcement to take it into the model: a grade and size of the catalog, and a bar.</summary>
        internal bool Acceptable() => Catalogs.CatalogData.Rebars.Any(r => string.Equals(r.Grade, Grade, System.StringComparison.OrdinalIgnoreCase)
            && r.Size == Size) && Bars().Any(b => b.Count > 1);

        public override bool Insert() => Acceptable() && base.Insert();

        public override bool Modify() => Acceptable() && base.Modify();

        /// <summary>The polyline of each bar.</summary>
        internal virtual IEnumerable<IList<Point>> Bars() => Enumerable.Empty<IList<Point>>();

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };

        internal override IEnumerable<Point> ExtentPoints() => Laid().SelectMany(b => b);

        /// <summary>The bars as laid with the covers: each leg moved square to itself in the bar's plane, towards the bar's
        /// inside, by its on-plane offset (the last one for the rest); the bar moved along its plane's normal by the
        /// from-plane offset (a group's from-plane covers are at the ends of its spread instead); its ends moved inwards
        /// by the start and end offsets, or an end leg made as long as the offset of the leg-length type. A straight bar has no plane.</summary>
        private IEnumerable<IList<Point>> Laid() => Bars().Select(bar =>
        {
            List<Point> points = bar.Select(p => new Point(p)).ToList();
            int n = points.Count;
            if (n < 2)
                return points;
            var legs = Enumerable.Range(0, n - 1).Select(i => new Vector(points[i + 1] - points[i])).ToList();
            Vector normal = legs.Select(l => legs[0].Cross(l)).OrderBy(c => -c.GetLength()).First();
            if (normal.GetLength() > 1e-6)
            {
                normal.Normalize();
                var center = new Vector(points.Aggregate(new Point(), (a, p) => a + p)) * (1.0 / n);
                var starts = legs.Select((leg, i) =>
                {
                    Vector side = normal.Cross(leg);
                    side.Normalize(side.Dot(new Vector(center - points[i])) < 0 ? -1 : 1);
                    double offset = OnPlaneOffsets.Count == 0 ? 0 : Convert.ToDouble(OnPlaneOffsets[System.Math.Min(i, OnPlaneOffsets.Count - 1)]);
                    return points[i] + side * offset + normal * (this is BaseRebarGroup ? 0 : FromPlaneOffset);
                }).ToList();
                bool closed = points[0].Equals(points[n - 1]);
                for (int i = 0; i < n; i++)
                    points[i] = i > 0 && i < n - 1 || closed && n > 3 ? Meet(starts[(i + n - 2) % (n - 1)], legs[(i + n - 2) % (n - 1)], starts[i % (n - 1)], legs[i % (n - 1)])
                        : i == 0 ? starts[0] : starts[n - 2] + legs[n - 2];
            }
            Point start = StartPointOffsetType == RebarOffsetTypeEnum.OFFSET_TYPE_LEG_LENGTH ? points[1] + Along(legs[0], -StartPointOffsetValue)
                : points[0] + Along(legs[0], StartPointOffsetValue);
            points[n - 1] = EndPointOffsetType == RebarOffsetTypeEnum.OFFSET_TYPE_LEG_LENGTH ? points[n - 2] + Along(legs[n - 2], EndPointOffsetValue)
                : points[n - 1] + Along(legs[n - 2], -EndPointOffsetValue);
            points[0] = start;
            return (IList<Point>)points;
        }).ToList();

        private static Vector Along(Vector direction, double length)
        {
            var along = new Vector(direction);
            along.Normalize(length);
            return along;
        }

        /// <summary>Where two lines of one plane meet (the second line's point when they are parallel).</summary>
        private static Point Meet(Point a, Vector da, Point b, Vector db)
        {
            Vector cross = da.Cross(db);
            double square = cross.Dot(cross);
            return square < 1e-9 ? b : a + da * (new Vector(b - a).Cross(db).Dot(cross) / square);
        }
    }
}
