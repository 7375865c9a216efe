// Stand-in for Grasshopper's GH_Boolean: goo holding a bool; numbers, text and booleans convert among themselves.
using System.Globalization;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Boolean";
        public override string TypeDescription => "A boolean value (True or False)";
        public override IGH_Goo Duplicate() => new GH_Boolean(m_value);
        public override string ToString() => m_value ? "True" : "False";

        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToBoolean(source, out bool b))
                return false;
            m_value = b;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value, ref target);

        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("boolean", m_value);
            return true;
        }

        public override bool Read(GH_IReader reader) => reader.TryGetBoolean("boolean", ref m_value);
    }
}
