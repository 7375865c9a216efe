// Stand-in for Grasshopper's GH_Goo<T>: the base of every value type that flows through parameters.
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
    public abstract class GH_Goo<T> : IGH_Goo, IGooCastTo
    {
        protected T m_value;

        protected GH_Goo() { }

        protected GH_Goo(T internal_data)
        {
            m_value = internal_data;
        }

        protected GH_Goo(GH_Goo<T> other)
        {
            m_value = other.m_value;
        }

        public virtual T Value
        {
            get => m_value;
            set => m_value = value;
        }

        public abstract bool IsValid { get; }
        public virtual string IsValidWhyNot => IsValid ? string.Empty : "Invalid " + TypeName;
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        /// <summary>A copy of this goo; value types copy, other values are shared unless an override copies them.</summary>
        public virtual IGH_Goo Duplicate() => (IGH_Goo)MemberwiseClone();
        public abstract override string ToString();

        /// <summary>Takes a value of type T, also when it comes wrapped in other goo.</summary>
        public virtual bool CastFrom(object source)
        {
            if (source is IGH_Goo goo)
                source = goo.ScriptVariable();
            if (!(source is T t))
                return false;
            m_value = t;
            return true;
        }

        /// <summary>Gives the value when it is a Q.</summary>
        public virtual bool CastTo<Q>(ref Q target)
        {
            if (!(m_value is Q q))
                return false;
            target = q;
            return true;
        }

        /// <summary>Starts from a fresh Q when Q is goo, so CastTo overrides can look at the target's type.</summary>
        bool IGH_Goo.CastTo<Q>(out Q target)
        {
            target = GooConvert.Instantiate<Q>();
            return CastTo(ref target);
        }

        bool IGooCastTo.CastToRef<Q>(ref Q target) => CastTo(ref target);

        public virtual object ScriptVariable() => m_value;

        public virtual bool Write(GH_IWriter writer) => true;
        public virtual bool Read(GH_IReader reader) => true;
    }
}
