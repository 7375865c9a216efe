// Stand-in for Grasshopper's GH_ObjectWrapper: goo holding any object that has no goo of its own.
namespace Grasshopper.Kernel.Types
{
    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }

        public override bool IsValid => m_value != null;
        public override string TypeName => m_value == null ? "Object" : m_value.GetType().Name;
        public override string TypeDescription => "A wrapped " + TypeName;
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(m_value);
        public override string ToString() => m_value?.ToString() ?? "Null";

        public override bool CastFrom(object source)
        {
            m_value = GooConvert.Unwrap(source);
            return true;
        }

        public override bool CastTo<Q>(ref Q target) => GooConvert.TryCast(m_value, ref target);
    }
}
