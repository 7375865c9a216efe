// Stand-in for Grasshopper's GH_Guid: goo holding a Guid; also read from text.
using System;

namespace Grasshopper.Kernel.Types
{
    public class GH_Guid : GH_Goo<Guid>
    {
        public GH_Guid() { }
        public GH_Guid(Guid value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Guid";
        public override string TypeDescription => "A globally unique identifier";
        public override IGH_Goo Duplicate() => new GH_Guid(m_value);
        public override string ToString() => m_value.ToString();

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            if (!GooConvert.ToText(source, out string s) || !Guid.TryParse(s, out Guid g))
                return false;
            m_value = g;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value.ToString(), ref target) || base.CastTo(ref target);
    }
}
