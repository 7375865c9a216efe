// Stand-in for Tekla Structures' RebarCranking: how a rebar splitter cranks the bars it splits.
namespace Tekla.Structures.Model
{
    public class RebarCranking
    {
        public enum CrankedLengthTypeEnum
        {
            USER_DEFINED,
            CRANKED_LENGTH_TYPE_DISTANCE
        }

        public enum CrankingTypeEnum
        {
            SINGLE,
            DOUBLE
        }

        public enum CrankSideEnum
        {
            INSIDE,
            SPLICE_SIDE
        }

        public CrankingTypeEnum CrankingType { get; set; }
        public CrankSideEnum CrankSide { get; set; }
        public CrankedLengthTypeEnum CrankedLengthType { get; set; }
        public double CrankedDistance { get; set; }
        public double CrankedOffset { get; set; }
        public double CrankedRatio { get; set; }
        public double CrankStraightLength { get; set; }
        public double CrankRotation { get; set; }
    }
}
