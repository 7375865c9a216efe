// Stand-in for Tekla Structures' BoltHoleAttributes: the special hole of one of a bolt group's five parts.
namespace Tekla.Structures.Model
{
    public class BoltHoleAttributes
    {
        public BoltGroup.BoltHoleTypeEnum HoleType { get; set; }
        public double LongHoleX { get; set; }
        public double LongHoleY { get; set; }
        public double SlotOffsetX { get; set; }
        public double SlotOffsetY { get; set; }
    }
}
