namespace GTLink.Types
{
    /// <summary>
    /// Special hole of one bolted part: its type, slot expansion and slot offset.
    /// </summary>
    public class BoltSpecialHole
    {
        /// <summary>
        /// Normal is the type of a new hole, since it is the first member.
        /// </summary>
        public enum SpecialHoleType { Normal, Oversized, Slotted, Tapped, NoHole }

        public SpecialHoleType Type { get; set; }
        /// <summary>
        /// Expansions and offsets start at 0.
        /// </summary>
        public double ExpansionX { get; set; }
        public double ExpansionY { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }
}
