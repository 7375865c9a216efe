using System.Collections.Generic;

namespace GTLink.Types
{
    /// <summary>
    /// Bolt group layout: an array (x and y spacings), a circle (count in DistanceX, diameter in DistanceY) or an xy list.
    /// </summary>
    public class BoltGroupAttributes
    {
        public enum BoltShapeEnum { ARRAY, CIRCLE, LIST }

        public enum BoltHoleTypeEnum { THROUGH_PLATE, BLIND }

        public enum ConnectAs { AS_SECONDARY_PART, AS_SUB_ASSEMBLY }

        public BoltShapeEnum Shape { get; set; }
        public List<double> DistanceX { get; set; } = new List<double>();
        public List<double> DistanceY { get; set; } = new List<double>();

        /// <summary>
        /// Leaves Shape at ARRAY, the first enum member, and both distance lists empty.
        /// </summary>
        public BoltGroupAttributes() { }

        /// <summary>With <paramref name="useDefaults"/>, a 100 x 100 array.</summary>
        public BoltGroupAttributes(bool useDefaults)
        {
            if (useDefaults)
            {
                Shape = BoltShapeEnum.ARRAY;
                // The lists are replaced, not appended to, so each holds exactly one spacing.
                DistanceX = new List<double> { 100 };
                DistanceY = new List<double> { 100 };
            }
        }
    }
}
