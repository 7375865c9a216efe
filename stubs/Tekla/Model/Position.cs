// Stand-in for Tekla Structures' Position: where a part lies around its reference line.
namespace Tekla.Structures.Model
{
    public class Position
    {
        public enum PlaneEnum
        {
            MIDDLE,
            LEFT,
            RIGHT
        }

        public enum DepthEnum
        {
            MIDDLE,
            FRONT,
            BEHIND
        }

        /// <summary>The profile turned about the reference line, a quarter turn a step.</summary>
        public enum RotationEnum
        {
            FRONT,
            TOP,
            BACK,
            BELOW
        }

        public PlaneEnum Plane { get; set; }
        public double PlaneOffset { get; set; }
        public DepthEnum Depth { get; set; }
        public double DepthOffset { get; set; }
        public RotationEnum Rotation { get; set; }
        /// <summary>In degrees.</summary>
        public double RotationOffset { get; set; }
    }
}
