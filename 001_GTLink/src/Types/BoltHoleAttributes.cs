using System.Collections.Generic;

namespace GTLink.Types
{
    /// <summary>
    /// Bolt hole settings: tolerance, plain hole type and depth, and the special holes of the five bolted parts.
    /// </summary>
    public class BoltHoleAttributes
    {
        /// <summary>
        /// Tolerance defaults to 2, while Type starts as THROUGH_PLATE and Depth as 0.
        /// </summary>
        public double Tolerance { get; set; } = 2;
        public BoltGroupAttributes.BoltHoleTypeEnum Type { get; set; }
        public double Depth { get; set; }
        /// <summary>All special holes take the settings of the first one.</summary>
        public bool SameSettings { get; set; }
        /// <summary>
        /// Starts empty for a new instance.
        /// </summary>
        public List<BoltSpecialHole> SpecialHolesList { get; set; } = new List<BoltSpecialHole>();
    }
}
