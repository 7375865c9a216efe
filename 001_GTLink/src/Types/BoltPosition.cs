using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// Bolt group position and the offsets of its start and end points.
    /// </summary>
    public class BoltPosition
    {
        /// <summary>
        /// All three members start as new objects on a fresh instance.
        /// </summary>
        public Position Position { get; set; } = new Position();
        public Offset StartPointOffset { get; set; } = new Offset();
        public Offset EndPointOffset { get; set; } = new Offset();

        /// <summary>
        /// Each of the three members is cloned rather than shared, so changing the copy leaves this
        /// instance as it was.
        /// </summary>
        public BoltPosition Clone()
        {
            return new BoltPosition
            {
                Position = Position.Clone(),
                StartPointOffset = StartPointOffset.Clone(),
                EndPointOffset = EndPointOffset.Clone()
            };
        }
    }
}
