/*
 * Maps between the attribute value type enum and CLR types in both directions: int to int, float
 * to double, date to DateTime, with string as the fallback either way.
 */
using static GTLink.Tools.AttributesIO;
using System;

namespace GTLink.Tools
{
    public class DataTypeConverter
    {
        /// <summary>
        /// Converts AttributesIO.AttributeValueTypeEnum to native type.
        /// </summary>
        public static Type Create(AttributeValueTypeEnum dataType)
        {
            // Any enum member other than int, float and date, including string, falls through to
            // typeof(string).
            switch (dataType)
            {
                case AttributeValueTypeEnum.@int:
                    return typeof(int);
                case AttributeValueTypeEnum.@float:
                    return typeof(double);
                case AttributeValueTypeEnum.date:
                    return typeof(DateTime);
            }

            return typeof(string);
        }

        /// <summary>
        /// Converts native types to AttributesIO.AttributeValueTypeEnum.
        /// </summary>
        public static AttributeValueTypeEnum Create(Type type)
        {
            // Types are compared exactly, so long or float (single) map to @string rather than
            // @int or @float; @float round-trips as double and back to @float.
            if (type == typeof(int))
                return AttributeValueTypeEnum.@int;
            else if (type == typeof(double))
                return AttributeValueTypeEnum.@float;
            else if (type == typeof(DateTime))
                return AttributeValueTypeEnum.date;

            return AttributeValueTypeEnum.@string;
        }
    }
}
