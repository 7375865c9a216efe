// Stand-in for Tekla Structures' RebarHookData: the hook at one end of a bar.
namespace Tekla.Structures.Model
{
    public class RebarHookData
    {
        public enum RebarHookShapeEnum
        {
            NO_HOOK,
            HOOK_90_DEGREES,
            HOOK_135_DEGREES,
            HOOK_180_DEGREES,
            CUSTOM_HOOK
        }

        public RebarHookShapeEnum Shape { get; set; }
        public double Angle { get; set; }
        public double Radius { get; set; }
        public double Length { get; set; }
    }
}
