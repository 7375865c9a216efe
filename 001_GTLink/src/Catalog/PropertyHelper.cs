/*
 * Writes property definitions (name, value type, property type) as text and parses them back. A
 * single definition becomes "name; valueType; propertyType". A list joins those with a literal
 * backslash-n pair rather than a newline character, and GetPropertyDefinitions turns that pair
 * back into real line breaks before splitting, so the two round-trip. Parsing is lenient: missing
 * or unparsable type fields become undefined instead of failing.
 */
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GTLink.Catalog
{
    public static class PropertyHelper
    {
        static PropertyHelper()
        {
        }

        public static string GetPropertyString(string name)
        {
            // Only blank names are normalised to null; any other name is returned exactly as
            // given.
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return name;
        }

        public static string GetPropertyString(string name, Tools.AttributesIO.AttributeValueTypeEnum valueType, ModelObjectPropertyType propertyType)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            return $"{name}; {valueType.ToString()}; {propertyType.ToString()}";
        }

        public static string GetPropertyString(ModelObjectPropertyDefinition propertyDefinition)
        {
            if (propertyDefinition == null)
            {
                return null;
            }
            return GetPropertyString(propertyDefinition.Name, propertyDefinition.ValueType, propertyDefinition.PropertyType);
        }

        public static string GetPropertyString(IEnumerable<ModelObjectPropertyDefinition> propertyDefinitions)
        {
            if (propertyDefinitions == null)
            {
                return null;
            }

            // Null definitions in the sequence become empty strings in the joined text, which the
            // parser later drops as blank lines.
            return string.Join("\\n", propertyDefinitions.Select(p => GetPropertyString(p)));
        }

        public static ModelObjectPropertyDefinition GetPropertyDefinition(string name, Tools.AttributesIO.AttributeValueTypeEnum valueType, ModelObjectPropertyType propertyType = ModelObjectPropertyType.Undefined)
        {
            return new ModelObjectPropertyDefinition()
            {
                Name = name,
                PropertyType = propertyType,
                ValueType = valueType
            };
        }

        public static ModelObjectPropertyDefinition GetPropertyDefinition(string infoString)
        {
            // Null input is treated as empty, which gives one empty field and so a null result
            // instead of an exception.
            var values = (infoString ?? "").Split(';');

            var name = values[0].Trim();
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Example: " Width ; x " gives the name "Width" and a value type parsed from "x". When
            // that parse yields null, or when the field is absent, the value type falls back to
            // undefined; the property type on the next line follows the same pattern.
            var attributeValueType = values.Length > 1 ? EnumHelpers.ObjectToEnumValue<Tools.AttributesIO.AttributeValueTypeEnum>(values[1].Trim()) ?? Tools.AttributesIO.AttributeValueTypeEnum.undefined : Tools.AttributesIO.AttributeValueTypeEnum.undefined;
            var propertyType = values.Length > 2 ? EnumHelpers.ObjectToEnumValue<ModelObjectPropertyType>(values[2].Trim()) ?? ModelObjectPropertyType.Undefined : ModelObjectPropertyType.Undefined;

            return GetPropertyDefinition(name, attributeValueType, propertyType);
        }

        public static List<ModelObjectPropertyDefinition> GetPropertyDefinitions(string infoString)
        {
            // Blank lines are dropped before parsing, but a line whose first field is blank, such
            // as "; x", still maps to a null entry in the list.
            return (infoString ?? "").Replace("\\n", "\n").Split('\n')
                .Where(r => !string.IsNullOrWhiteSpace(r))
                .Select(r => GetPropertyDefinition(r))
                .ToList();
        }
    }
}
