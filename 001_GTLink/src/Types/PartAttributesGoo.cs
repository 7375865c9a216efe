/*
 * Wraps Tekla PartAttributes as Grasshopper goo so they can flow through parameters. Incoming
 * numbers, integers and text become a new PartAttributes whose Class is that text, with numbers
 * first reduced to whole-number strings. Anything else goes to the Grasshopper base cast.
 */
using Grasshopper.Kernel.Types;

namespace GTLink.Types
{
    public class PartAttributesGoo : GH_Goo<PartAttributes>
    {
        public PartAttributesGoo() { }

        public PartAttributesGoo(PartAttributes attr) : base(attr) { }

        /// <summary>
        /// Returns a new wrapper around the same Value object, not a copy of the attributes.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new PartAttributesGoo(Value);
        }

        /// <summary>
        /// Reported as valid even when Value is null.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override bool CastFrom(object source)
        {
            if (source is PartAttributes)
            {
                Value = source as PartAttributes;
                return true;
                
            }
            // The unwrapping steps run in sequence and each one reassigns source. A GH_Number
            // therefore becomes a double here and is then handled by the double branch below,
            // ending as a string.
            if (source is GH_Number)
            {
                source = (source as GH_Number).Value;
            }
            if (source is GH_Integer)
            {
                source = (source as GH_Integer).Value;
            }
            if (source is GH_String)
            {
                source = (source as GH_String).Value;
            }
            if (source is int)
            {
                source = source.ToString();
            }
            if (source is double)
            {
                // Truncates toward zero before formatting, so 3.7 becomes "3" and -2.5 becomes
                // "-2".
                source = ((int)(double)source).ToString();
            }
            if (source is string)
            {
                var str = source as string;

                Value = new PartAttributes()
                {
                    Class = str
                };
                return true;
            }

            return base.CastFrom(source);
        }

        public override string ToString()
        {
            if (Value == null)
                return "No value";

            return Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get { return ("Tekla part attributes"); }
        }

        public override string TypeName
        {
            get { return (typeof(PartAttributes).ToShortString()); }
        }
    }
}
