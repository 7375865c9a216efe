// Stand-in for Grasshopper's GH_Colour: goo holding a colour.
using System.Drawing;

namespace Grasshopper.Kernel.Types
{
    public class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Colour";
        public override string TypeDescription => "An ARGB colour";
        public override IGH_Goo Duplicate() => new GH_Colour(m_value);
        public override string ToString() => $"{m_value.R},{m_value.G},{m_value.B}";

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            // Text that is not a known colour name, such as "255,0,0", is refused in this stub,
            // unlike Grasshopper, which reads such comma-separated channels as a colour.
            if (GooConvert.ToInt32(source, out int argb) && !(GooConvert.Unwrap(source) is string))
                m_value = Color.FromArgb(argb);
            else if (GooConvert.ToText(source, out string s) && Color.FromName(s).IsKnownColor)
                m_value = Color.FromName(s);
            else
                return false;
            return true;
        }
    }
}
