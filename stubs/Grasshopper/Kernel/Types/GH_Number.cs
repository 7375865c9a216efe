// Stand-in for Grasshopper's GH_Number: goo holding a double; numbers, text and booleans convert among themselves.
using System.Globalization;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }

        public override bool IsValid => true;
        public override string TypeName => "Number";
        public override string TypeDescription => "A double precision floating point number";
        public override IGH_Goo Duplicate() => new GH_Number(m_value);
        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);

        public override bool CastFrom(object source)
        {
            if (!GooConvert.ToDouble(source, out double d))
                return false;
            m_value = d;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value, ref target);

        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble("number", m_value);
            return true;
        }

        public override bool Read(GH_IReader reader) => reader.TryGetDouble("number", ref m_value);
    }
}
