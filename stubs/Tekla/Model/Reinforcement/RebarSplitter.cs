// Stand-in for Tekla Structures' RebarSplitter: splits a rebar set's bars along its curve, lapped or cranked.
namespace Tekla.Structures.Model
{
    public class RebarSplitter : BaseRebarModifier
    {
        public enum SplitTypeEnum
        {
            LAPPING,
            CRANKING
        }

        public enum StaggerTypeEnum
        {
            NO_STAGGER,
            STAGGER_LEFT,
            STAGGER_RIGHT,
            STAGGER_MIDDLE
        }

        public SplitTypeEnum SplitType { get; set; }
        public double SplitOffset { get; set; }
        public StaggerTypeEnum StaggerType { get; set; }
        public double StaggerOffset { get; set; }
        public RebarLapping Lapping { get; } = new RebarLapping();
        public RebarCranking Cranking { get; } = new RebarCranking();
    }
}
