// Stand-in for Tekla Structures' RebarCrankingNullable: the cranking of a rebar set's end detail, each value optional.
namespace Tekla.Structures.Model
{
    public class RebarCrankingNullable
    {
        public enum EndCrankingTypeEnum
        {
            STANDARD,
            DOUBLE,
            END_CRANKING_TYPE_UPPER_CRANKING
        }

        public EndCrankingTypeEnum CrankingType { get; set; }
        public RebarCranking.CrankedLengthTypeEnum? CrankedLengthType { get; set; }
        public double? CrankedDistance { get; set; }
        public double? CrankedOffset { get; set; }
        public double? CrankedRatio { get; set; }
        public double? CrankStraightLength { get; set; }
        public double? CrankRotation { get; set; }
    }
}
