// Stand-in for Tekla Structures' BaseRebarGroup: bars spread from a start point to an end point. The bars are the
// group's first polygon moved along to each spacing or, with a last polygon of as many points, blended towards it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class BaseRebarGroup : Reinforcement
    {
        /// <summary>
        /// This stub has fewer members than Tekla's enum, which also has SPACING_TYPE_TARGET_SPACE
        /// and other flexible-end types.
        /// </summary>
        public enum RebarGroupSpacingTypeEnum
        {
            SPACING_TYPE_UNDEFINED,
            SPACING_TYPE_EXACT_SPACINGS,
            SPACING_TYPE_EXACT_NUMBER,
            SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH
        }

        public enum ExcludeTypeEnum
        {
            EXCLUDE_TYPE_NONE = 1,
            EXCLUDE_TYPE_FIRST,
            EXCLUDE_TYPE_LAST,
            EXCLUDE_TYPE_BOTH
        }

        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();
        public double StartFromPlaneOffset { get; set; }
        public double EndFromPlaneOffset { get; set; }
        public RebarGroupSpacingTypeEnum SpacingType { get; set; }
        public ArrayList Spacings { get; set; } = new ArrayList();
        public ExcludeTypeEnum ExcludeType { get; set; }

        /// <summary>Spacings are the spaces one by one (exact spacings), the number of bars (exact number), the exact
        /// space (flexible at both ends), or else the target space; all inside the start and end from-plane covers, less
        /// the bars the exclude type leaves out.</summary>
        internal IEnumerable<IList<Point>> Spread(List<List<Point>> polygons)
        {
            if (polygons.Count == 0 || polygons[0].Count == 0)
                return Enumerable.Empty<IList<Point>>();
            List<Point> first = polygons[0], last = polygons[polygons.Count - 1];
            bool blend = polygons.Count > 1 && first.Count == last.Count;
            var along = new Vector(EndPoint - StartPoint);
            double length = along.GetLength();
            double value = Spacings.Count > 0 ? Convert.ToDouble(Spacings[0]) : 0;
            var spacing = SpacingType == RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS
                ? new RebarSpacing { Type = RebarSpacing.SpacingType.Multiple, ExactElements = Spacings.Cast<object>()
                    .Select(s => new RebarSpacing.ExactSpacing.Element(1, Convert.ToDouble(s))).ToList() }
                : SpacingType == RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH && value > 0
                ? new RebarSpacing { Type = RebarSpacing.SpacingType.Multiple, ExactElements = FlexAtBoth(length - StartFromPlaneOffset - EndFromPlaneOffset, value) }
                : SpacingType == RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER
                ? new RebarSpacing { Type = RebarSpacing.SpacingType.ExactNumberOfBars, NumberOfBars = (int)value }
                : new RebarSpacing { Type = RebarSpacing.SpacingType.Between, TargetSpace = value };
            spacing.StartOffset = StartFromPlaneOffset;
            spacing.EndOffset = EndFromPlaneOffset;
            spacing.ExcludeType = (RebarSpacing.ExcludeTypeEnum)ExcludeType;
            return spacing.Stations(length).Select(s => length > 0 ? s / length : 0).Select(t => (IList<Point>)first
                .Select((p, i) => p + (blend ? new Vector(last[i] - p) * t : along * t)).ToList()).ToList();
        }

        /// <summary>Spaces of exactly the given size, with the two flexible spaces left over at both ends.</summary>
        private static List<RebarSpacing.ExactSpacing.Element> FlexAtBoth(double length, double space)
        {
            int count = (int)Math.Floor(length / space + 1e-6);
            double flex = (length - count * space) / 2;
            var spaces = new List<RebarSpacing.ExactSpacing.Element> { new RebarSpacing.ExactSpacing.Element(count, space) };
            if (flex > 1e-6)
            {
                spaces.Insert(0, new RebarSpacing.ExactSpacing.Element(1, flex));
                spaces.Add(new RebarSpacing.ExactSpacing.Element(1, flex));
            }
            return spaces;
        }
    }
}
