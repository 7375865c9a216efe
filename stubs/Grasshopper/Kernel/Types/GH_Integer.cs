// Stand-in for Grasshopper's GH_Integer: goo holding a int; numbers, text and booleans convert among themselves.
using System.Globalization;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }
        public GH_Integer(GH_Integer other) : base(other) { }

        public override bool IsValid => true;
        public override string TypeName => "Integer";
        public override string TypeDescription => "A 32-bit signed integer";
        public override IGH_Goo Duplicate() => new GH_Integer(m_value);
        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);

        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToInt32(source, out int i))
                return false;
            m_value = i;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value, ref target);

        public override bool Write(GH_IWriter writer)
        {
            writer.SetInt32("number", m_value);
            return true;
        }

        public override bool Read(GH_IReader reader) => reader.TryGetInt32("number", ref m_value);
    }
}
