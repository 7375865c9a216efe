// Stand-in for Tekla Structures' RebarSpacing: how the bars of a rebar set are spaced along a guideline.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class RebarSpacing
    {
        public enum SpacingType
        {
            Between,
            ExactNumberOfBars,
            Multiple
        }

        public enum ExcludeTypeEnum
        {
            EXCLUDE_TYPE_NONE = 1,
            EXCLUDE_TYPE_FIRST,
            EXCLUDE_TYPE_LAST,
            EXCLUDE_TYPE_BOTH
        }

        /// <summary>An offset from a guideline's end: the flag and the distance given.</summary>
        public class Offset
        {
            internal readonly bool Flag;
            internal readonly double Value;

            public Offset(bool flag, double value)
            {
                Flag = flag;
                Value = value;
            }
        }

        public static class ExactSpacing
        {
            /// <summary>A run of equal spaces: how many, and how long each is.</summary>
            public class Element
            {
                internal readonly int Count;
                internal readonly double Space;

                public Element(int count, double space)
                {
                    Count = count;
                    Space = space;
                }
            }
        }

        public SpacingType Type { get; set; }
        public int NumberOfBars { get; set; }
        public double TargetSpace { get; set; }
        public double ExactSpace { get; set; }
        public List<ExactSpacing.Element> ExactElements { get; set; } = new List<ExactSpacing.Element>();
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }
        public ExcludeTypeEnum ExcludeType { get; set; }
        public bool InheritFromPrimary { get; set; }
        public bool InheritOffsetsFromPrimary { get; set; }

        public static RebarSpacing Create(SpacingType type, Offset start, Offset end, double space) => new RebarSpacing
        {
            Type = type,
            StartOffset = start.Value,
            EndOffset = end.Value,
            TargetSpace = space,
            ExactSpace = space
        };

        public static RebarSpacing Create(BaseRebarGroup.RebarGroupSpacingTypeEnum type, Offset start, Offset end, double space) => Create(
            type == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER ? SpacingType.ExactNumberOfBars
                : type == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS ? SpacingType.Multiple : SpacingType.Between,
            start, end, space);

        /// <summary>Where the bars lie along a guideline of the given length, measured from its start, less the first
        /// and/or last bar its exclude type leaves out.</summary>
        internal List<double> Stations(double length)
        {
            List<double> stations = Spaced(length);
            int first = ExcludeType == ExcludeTypeEnum.EXCLUDE_TYPE_FIRST || ExcludeType == ExcludeTypeEnum.EXCLUDE_TYPE_BOTH ? 1 : 0;
            int last = ExcludeType == ExcludeTypeEnum.EXCLUDE_TYPE_LAST || ExcludeType == ExcludeTypeEnum.EXCLUDE_TYPE_BOTH ? 1 : 0;
            return stations.Skip(first).Take(stations.Count - first - last).ToList();
        }

        private List<double> Spaced(double length)
        {
            var stations = new List<double>();
            double from = StartOffset, to = length - EndOffset;
            if (Type == SpacingType.Multiple)
            {
                double at = from;
                stations.Add(at);
                foreach (ExactSpacing.Element element in ExactElements)
                    for (int i = 0; i < element.Count && at + element.Space <= to + 1e-6; i++)
                        stations.Add(at += element.Space);
                return stations;
            }
            int spaces = Type == SpacingType.ExactNumberOfBars ? NumberOfBars - 1
                : TargetSpace > 0 ? (int)System.Math.Ceiling((to - from) / TargetSpace - 1e-6) : 0;
            for (int i = 0; i <= spaces; i++)
                stations.Add(spaces == 0 ? (from + to) / 2 : from + (to - from) * i / spaces);
            return stations;
        }
    }
}
