// Stand-in for Grasshopper's GH_String: goo holding a string; numbers, text and booleans convert among themselves.
using System.Globalization;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public class GH_String : GH_Goo<string>
    {
        public GH_String() { }
        public GH_String(string value) : base(value) { }

        public override bool IsValid => m_value != null;
        public override string TypeName => "Text";
        public override string TypeDescription => "A text string";
        public override IGH_Goo Duplicate() => new GH_String(m_value);
        public override string ToString() => m_value ?? string.Empty;

        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToText(source, out string s))
                return false;
            m_value = s;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value, ref target);

        public override bool Write(GH_IWriter writer)
        {
            writer.SetString("text", m_value);
            return true;
        }

        public override bool Read(GH_IReader reader) => reader.TryGetString("text", ref m_value);
    }
}
