// Stand-in for Grasshopper's GH_Interval: goo holding a domain; a number n casts to the domain 0 To n.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Interval : GH_Goo<Interval>
    {
        public GH_Interval() { }
        public GH_Interval(Interval value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Domain";
        public override string TypeDescription => "A one-dimensional domain";
        public override IGH_Goo Duplicate() => new GH_Interval(m_value);
        public override string ToString() => m_value.ToString();

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            // In this stub any text is refused, unlike Grasshopper, which also reads a domain
            // written as text such as "0 To 10".
            if (GooConvert.Unwrap(source) is string || !GooConvert.ToDouble(source, out double d))
                return false;
            m_value = new Interval(0, d);
            return true;
        }
    }
}
