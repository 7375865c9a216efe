/*
 * Wraps a bare Tekla Geometry3d point as Grasshopper data, with text and type names for display.
 */
using Tekla.Structures.Geometry3d;
using Grasshopper.Kernel.Types;

namespace GTLink.Types
{
    /// <summary>
    /// A GOO wrapper to wrap a point
    /// </summary>
    public class TeklaPointGooOBSOLETE : GH_Goo<Point>
    {
        public TeklaPointGooOBSOLETE()
        {
        }

        public TeklaPointGooOBSOLETE(Point point) : base(point)
        {
            this.Value = point;
        }

        /// <summary>
        /// Returns this same instance, so the original and the duplicate share one Value.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return this;
        }

        /// <summary>
        /// Reports valid in every case, including when Value is null.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override string ToString()
        {
            if (Value == null) return "No value";
            return Value.ToString();
        }

        /// <summary>
        /// With no Value, the description falls back to the Point type so a name is still shown.
        /// </summary>
        public override string TypeDescription
        {
            get
            {
                if (Value == null) return typeof(Point).ToString();
                return Value.GetType().ToString();
            }
        }

        public override string TypeName
        {
            get
            {
                if (Value == null) return typeof(Point).ToShortString();
                return Value.GetType().ToShortString();
            }
        }
    }
}
