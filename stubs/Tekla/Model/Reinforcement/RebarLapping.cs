// Stand-in for Tekla Structures' RebarLapping: how a rebar splitter laps the bars it splits.
namespace Tekla.Structures.Model
{
    public class RebarLapping
    {
        public enum LappingTypeEnum
        {
            APPROVED,
            LAP_SPLICE_WITH_OUT_STRAIGHT_BARS
        }

        public enum LapSideEnum
        {
            LAP_RIGHT,
            USER_DEFINED
        }

        public enum LapPlacementEnum
        {
            ON_LEG_FACE,
            PERPENDICULAR_TO_LEG_FACE
        }

        public LappingTypeEnum LappingType { get; set; }
        public double LapLength { get; set; }
        public LapSideEnum LapSide { get; set; }
        public LapPlacementEnum LapPlacement { get; set; }
    }

    // Stand-in for Tekla Structures' RebarLappingNullable: only named by the project.
    public class RebarLappingNullable
    {
    }
}
