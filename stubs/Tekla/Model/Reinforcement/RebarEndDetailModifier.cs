// Stand-in for Tekla Structures' RebarEndDetailModifier: a hook or cranking at the ends of a rebar set's bars.
namespace Tekla.Structures.Model
{
    public class RebarEndDetailModifier : BaseRebarModifier
    {
        public enum EndTypeEnum
        {
            HOOK,
            CRANKING
        }

        public EndTypeEnum EndType { get; set; }
        public RebarHookDataNullable RebarHook { get; } = new RebarHookDataNullable();
        public RebarCrankingNullable RebarCranking { get; } = new RebarCrankingNullable();
        public RebarLengthAdjustmentDataNullable RebarLengthAdjustment { get; } = new RebarLengthAdjustmentDataNullable();
    }
}
