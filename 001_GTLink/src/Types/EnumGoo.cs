/*
 * Holds an enum as a Grasshopper integer that casts like any integer, while ToString shows the
 * integer converted to TEnum by EnumHelpers.
 */
using Grasshopper.Kernel.Types;
using System;
using GTLink.Tools;

namespace GTLink.Types
{
    public class EnumGoo<TEnum> : GH_Integer where TEnum : struct, IConvertible
    {
        public EnumGoo() { }
        public EnumGoo(int number) : base(number) { }
        public EnumGoo(GH_Integer other) : base(other) { }
        public virtual bool CastTo<Q>(ref Q target) 
        {
            // A goo that is already in target is filled from the integer by its own CastFrom;
            // anything else falls back to GH_Integer.
            if (target is IGH_Goo goo)
                return goo.CastFrom(Value);
            return base.CastTo(ref target);
        }
        public override string ToString() => EnumHelpers.ObjectToEnumValue<TEnum>(Value).ToString();
    }
}
