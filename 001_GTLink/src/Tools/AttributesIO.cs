/*
 * Extension methods that read one named UDA, report property or component attribute as a requested
 * value type, and write an attribute set to an object as UDAs. UDAs are read from the object's
 * full property table and converted with Convert. Report properties and component attributes go
 * through GetValue, which calls Tekla's typed getters through delegates. Dates are stored as whole
 * seconds since DATETIME_EPOCH in both directions. A missing name, or a value that cannot be
 * converted, comes back as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>Reads and writes Tekla UDAs, report properties and component attributes as typed values.</summary>
    public static class AttributesIO
    {
        /// <summary>Value type of an attribute; auto (also Default, AUTO) takes the type the value has.</summary>
        public enum AttributeValueTypeEnum
        {
            /// <summary>
            /// Neither reader handles undefined as its own case, so it falls to the default branch
            /// and behaves like auto.
            /// </summary>
            undefined = -1,
            auto = 0,
            /// <summary>
            /// Default and AUTO share the value 0, so each spelling means auto.
            /// </summary>
            Default = auto,
            AUTO = auto,
            /// <summary>
            /// The explicit types follow auto, so they take the values 1 to 4.
            /// </summary>
            @int,
            @float,
            @string,
            date,
        }

        /// <summary>Tekla keeps dates as seconds since this time.</summary>
        public static readonly DateTime DATETIME_EPOCH = new DateTime(1970, 1, 1);

        /// <summary>
        /// Matches the shape of Tekla's getters, (name, ref value) returning bool. This lets the
        /// three overloads of one Tekla method bind to three typed delegates.
        /// </summary>
        private delegate bool Getter<T>(string name, ref T value);

        public static object GetUDAValue(this ModelObject modelObject, string name, AttributeValueTypeEnum valueType)
        {
            var properties = new Hashtable();
            // The whole UDA table is fetched, so a name that is absent gives null instead of a
            // default value.
            modelObject.GetAllUserProperties(ref properties);
            if (!properties.ContainsKey(name))
                return null;

            var value = properties[name];
            try
            {
                switch (valueType)
                {
                    // A value that cannot be converted, such as the text "abc" read as int, raises
                    // an exception that the filter below turns into null.
                    case AttributeValueTypeEnum.@int: return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    case AttributeValueTypeEnum.@float: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    case AttributeValueTypeEnum.@string: return Convert.ToString(value, CultureInfo.InvariantCulture);
                    // Example: a stored value of 86400 becomes 1970-01-02 00:00.
                    case AttributeValueTypeEnum.date: return DATETIME_EPOCH.AddSeconds(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    // For auto and undefined, the raw table value is returned unconverted.
                    default: return value;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return null;
            }
        }

        public static object GetReportPropertyValue(this ModelObject modelObject, string name, AttributeValueTypeEnum valueType)
            => GetValue(name, valueType, modelObject.GetReportProperty, modelObject.GetReportProperty, modelObject.GetReportProperty);

        public static object GetComponentAttributeValue(this BaseComponent component, string name, AttributeValueTypeEnum valueType)
            => GetValue(name, valueType, component.GetAttribute, component.GetAttribute, component.GetAttribute);

        /// <summary>Reads the value with the getter of its type; auto tries int, float and string in turn. Null when not found.</summary>
        private static object GetValue(string name, AttributeValueTypeEnum valueType, Getter<int> getInt, Getter<double> getDouble, Getter<string> getString)
        {
            // These starting values are never returned: each branch returns a value only after its
            // getter reports success.
            int intValue = 0;
            double doubleValue = 0;
            string stringValue = "";
            switch (valueType)
            {
                case AttributeValueTypeEnum.@int: return getInt(name, ref intValue) ? (object)intValue : null;
                case AttributeValueTypeEnum.date: return getInt(name, ref intValue) ? (object)DATETIME_EPOCH.AddSeconds(intValue) : null;
                case AttributeValueTypeEnum.@float: return getDouble(name, ref doubleValue) ? (object)doubleValue : null;
                case AttributeValueTypeEnum.@string: return getString(name, ref stringValue) ? stringValue : null;
                // For auto, the types are tried in the order int, double, string, and the first
                // getter that succeeds decides the type of the result.
                default:
                    if (getInt(name, ref intValue)) return intValue;
                    if (getDouble(name, ref doubleValue)) return doubleValue;
                    return getString(name, ref stringValue) ? stringValue : null;
            }
        }

        /// <summary>Sets the attributes as UDAs of the object (dates as seconds, bools as 0/1, others as text); writeToObject also modifies the object.</summary>
        public static void SetUDAs(this ModelObject modelObject, Attributes attributes, bool writeToObject)
        {
            // Null or empty input returns at once, without calling Modify.
            if (modelObject == null || attributes == null || attributes.Count == 0)
                return;

            var stringNames = new List<string>();
            var stringValues = new List<string>();
            var doubleNames = new List<string>();
            var doubleValues = new List<double>();
            var intNames = new List<string>();
            var intValues = new List<int>();
            foreach (var attribute in attributes)
            {
                // The order of the cases decides the stored type. Null entries are skipped, and
                // bools become 1 or 0. A date becomes whole seconds, so 1970-01-01 00:01 becomes
                // 60. Any other type is written as invariant-culture text, so a decimal 3.5
                // becomes "3.5".
                switch (attribute.Value)
                {
                    case null:
                        break;
                    case int intValue:
                        intNames.Add(attribute.Key); intValues.Add(intValue);
                        break;
                    case bool boolValue:
                        intNames.Add(attribute.Key); intValues.Add(boolValue ? 1 : 0);
                        break;
                    case DateTime date:
                        intNames.Add(attribute.Key); intValues.Add((int)(date - DATETIME_EPOCH).TotalSeconds);
                        break;
                    case double doubleValue:
                        doubleNames.Add(attribute.Key); doubleValues.Add(doubleValue);
                        break;
                    default:
                        stringNames.Add(attribute.Key); stringValues.Add(Convert.ToString(attribute.Value, CultureInfo.InvariantCulture));
                        break;
                }
            }
            // All UDAs are set in one call, with names and values in matching positions in each
            // pair of lists.
            modelObject.SetUserProperties(stringNames, stringValues, doubleNames, doubleValues, intNames, intValues);

            // Without writeToObject, the UDAs are set but the object is not modified.
            if (writeToObject)
                modelObject.Modify();
        }
    }
}
