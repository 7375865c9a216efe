// Stand-in for Tekla Structures' RebarSet: bars laid in its leg faces (and leg surfaces), spaced along its first
// guideline. Each bar crosses the legs in the plane square to the guideline at its station, leg after leg. Tekla
// takes a set only when each of its leg faces is flat.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class RebarSet : ModelObject
    {
        public RebarProperties RebarProperties { get; } = new RebarProperties();
        public bool CloseShape { get; set; }
        public List<RebarGuideline> Guidelines { get; } = new List<RebarGuideline>();
        public List<RebarLegFace> LegFaces { get; } = new List<RebarLegFace>();
        public Part FatherPart { get; set; }

        /// <summary>The set's bars, made afresh from its legs and guideline.</summary>
        public ModelObjectEnumerator GetReinforcements() => new ModelObjectEnumerator(Bars().Select(bar => (ModelObject)new SingleRebar
        {
            Polygon = new Polygon { Points = new ArrayList(bar) },
            Father = FatherPart,
            Name = RebarProperties.Name,
            Size = RebarProperties.Size,
            Grade = RebarProperties.Grade,
            Class = RebarProperties.Class,
            NumberingSeries = RebarProperties.NumberingSeries,
            RadiusValues = new ArrayList { RebarProperties.BendingRadius }
        }).ToList());

        public List<RebarLegSurfaceObject> GetRebarLegSurfaces() => ModelStore.All().OfType<RebarLegSurfaceObject>()
            .Where(l => Identifier.ID > 0 && l.RebarSet?.Identifier.ID == Identifier.ID).Select(l => (RebarLegSurfaceObject)l.Copy()).ToList();

        internal override IEnumerable<ModelObject> HangsOn() => new[] { FatherPart };

        /// <summary>What Tekla needs of a rebar set to take it into the model: leg faces that are each flat.</summary>
        private bool Acceptable() => LegFaces.All(f =>
        {
            List<Point> points = f.Contour.ContourPoints.OfType<Point>().ToList();
            Vector normal = points.Skip(1).SelectMany(a => points.Skip(1).Select(b => new Vector(a - points[0]).Cross(new Vector(b - points[0]))))
                .OrderBy(c => -c.GetLength()).FirstOrDefault();
            if (normal == null || normal.Normalize() == 0)
                return false;
            return points.All(p => System.Math.Abs(normal.Dot(new Vector(p - points[0]))) < 0.1);
        });

        public override bool Insert() => Acceptable() && base.Insert();

        public override bool Modify() => Acceptable() && base.Modify();

        internal override IEnumerable<Point> ExtentPoints() => LegFaces.SelectMany(f => f.Contour.ContourPoints.OfType<Point>());

        private List<List<Point>> Bars()
        {
            var bars = new List<List<Point>>();
            List<List<Point>> legs = LegFaces.Select(f => f.Contour.ContourPoints.OfType<Point>().ToList())
                .Concat(GetRebarLegSurfaces().SelectMany(s => s.Faces())).Where(l => l.Count > 2).ToList();
            List<Point> path = Guidelines.FirstOrDefault()?.Curve.ContourPoints.OfType<Point>().ToList();
            if (legs.Count == 0 || path == null || path.Count < 2)
                return bars;
            double length = 0;
            for (int i = 0; i + 1 < path.Count; i++)
                length += new Vector(path[i + 1] - path[i]).GetLength();
            foreach (double station in Guidelines[0].Spacing.Stations(length))
            {
                Vector direction = At(path, station, out Point at);
                var bar = new List<Point>();
                foreach (List<Point> cut in legs.Select(l => Cut(l, at, direction)).Where(c => c.Count == 2))
                {
                    if (bar.Count == 2 && Nearest(bar[0], cut) < Nearest(bar[1], cut))
                        bar.Reverse();
                    if (bar.Count > 0 && Distance(cut[1], bar.Last()) < Distance(cut[0], bar.Last()))
                        cut.Reverse();
                    bar.AddRange(bar.Count > 0 && Distance(cut[0], bar.Last()) < 1 ? cut.Skip(1) : cut);
                }
                // A bar runs the way the one before it does (a bar crossing fewer legs has no other to follow)
                if (bars.Count > 0 && bar.Count > 1 && Distance(bar.Last(), bars.Last()[0]) < Distance(bar[0], bars.Last()[0]))
                    bar.Reverse();
                if (CloseShape && bar.Count > 2)
                    bar.Add(bar[0]);
                if (bar.Count > 1)
                    bars.Add(bar);
            }
            return bars;
        }

        /// <summary>The point at the given length along the path, and the path's direction there.</summary>
        private static Vector At(List<Point> path, double station, out Point at)
        {
            for (int i = 0; ; i++)
            {
                var segment = new Vector(path[i + 1] - path[i]);
                double length = segment.GetLength();
                if (station <= length || i + 2 == path.Count)
                {
                    at = path[i] + segment * (length > 0 ? station / length : 0);
                    return segment;
                }
                station -= length;
            }
        }

        /// <summary>Where the plane through the point square to the direction crosses the leg's outline: the two crossings
        /// farthest apart; none when the plane only touches the leg at a corner (the edge of a leg surface's face).</summary>
        private static List<Point> Cut(List<Point> leg, Point at, Vector direction)
        {
            var crossings = new List<Point>();
            for (int i = 0; i < leg.Count; i++)
            {
                Point a = leg[i], b = leg[(i + 1) % leg.Count];
                double da = direction.Dot(new Vector(a - at)), db = direction.Dot(new Vector(b - at));
                if (da * db <= 0 && da != db)
                    crossings.Add(a + new Vector(b - a) * (da / (da - db)));
            }
            if (crossings.Count < 2)
                return crossings;
            Point far = crossings.OrderBy(c => -Distance(c, crossings[0])).First();
            return Distance(far, crossings[0]) < 1 ? new List<Point>() : new List<Point> { crossings[0], far };
        }

        private static double Distance(Point a, Point b) => new Vector(a - b).GetLength();

        private static double Nearest(Point a, List<Point> points) => points.Min(p => Distance(a, p));
    }
}
