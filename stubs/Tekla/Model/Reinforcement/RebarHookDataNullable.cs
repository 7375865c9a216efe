// Stand-in for Tekla Structures' RebarHookDataNullable: a hook of a rebar set's end detail, each value optional.
namespace Tekla.Structures.Model
{
    public class RebarHookDataNullable
    {
        public RebarHookData.RebarHookShapeEnum? Shape { get; set; }
        public double? Angle { get; set; }
        public double? Radius { get; set; }
        public double? Length { get; set; }
        public double? Rotation { get; set; }
    }
}
