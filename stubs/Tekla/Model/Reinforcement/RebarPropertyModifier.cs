// Stand-in for Tekla Structures' RebarPropertyModifier: gives the bars of a rebar set that its curve crosses other properties.
namespace Tekla.Structures.Model
{
    public class RebarPropertyModifier : BaseRebarModifier
    {
        public enum GroupingTypeEnum
        {
            AUTOMATIC,
            MANUAL,
            NO_GROUPING
        }

        public GroupingTypeEnum GroupingType { get; set; }
        public RebarProperties RebarProperties { get; } = new RebarProperties();
        public bool AffectsWholeBarPlane { get; set; }
        public RebarSpacing SpacingOverride { get; set; }
    }
}
