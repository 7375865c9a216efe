/*
 * Turns types, enum values and strings into readable labels, maps type keywords to .NET types,
 * walks base types to match open generic definitions, and copies a few Tekla model value objects
 * property by property. The methods share no state and can be called in any order. The casing
 * methods use the invariant culture, so their results do not depend on the user's locale.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace GTLink
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Lowercases first because TextInfo.ToTitleCase leaves fully uppercase words unchanged;
        /// for example "STEEL BEAM" becomes "steel beam" and then "Steel Beam".
        /// </summary>
        public static string ToTitleCase(this string title)
        {
            var tempString = title.ToLowerInvariant();
            return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(tempString);
        }

        public static string FirstLetterToUpperCase(this string s)
        {
            // Null and empty input come back unchanged, which guarantees that a[0] below exists.
            if (String.IsNullOrEmpty(s))
                return s;

            // Only the first character changes, so "iBeam" becomes "IBeam" and the rest keeps its
            // casing.
            char[] a = s.ToCharArray();
            a[0] = char.ToUpperInvariant(a[0]);
            return new string(a);
        }

        /// <summary>
        /// Builds a short label from the simple type name. A few primitive names become keywords
        /// (Double maps to "float"), selected Tekla.Structures.Model types get fixed labels, and
        /// any other name is split at case boundaries.
        /// </summary>
        public static string ToShortString(this Type type)
        {
            var stringType = type.Name;

            if (stringType == "String")
            {
                stringType = "string";
            }
            else if (stringType == "Int32")
            {
                stringType = "int";
            }
            else if (stringType == "Double")
            {
                stringType = "float";
            }
            else if (stringType == "ControlPoint" && type.Namespace == "Tekla.Structures.Model")
            {
                stringType = "Tekla Point";
            }
            else if (stringType.StartsWith("Control") && type.Namespace == "Tekla.Structures.Model")
            {
                // Replace removes every occurrence of "Control", so ControlLine becomes "Tekla
                // Line".
                stringType = "Tekla " + stringType.Replace("Control", "");
            }
            else if (stringType == "Brep" && type.Namespace == "Tekla.Structures.Model")
            {
                stringType = "Item";
            }
            else if (stringType == "BaseComponent" && type.Namespace == "Tekla.Structures.Model")
            {
                stringType = "Tekla Component";
            }
            else if (stringType == "ComponentInput" && type.Namespace == "Tekla.Structures.Model")
            {
                stringType = "Plugin Input";
            }
            else
            {
                // Names from a namespace starting with Tekla.Structures.Geometry3d get a "Tekla "
                // prefix, and the regex then splits only where a lowercase letter meets a capital.
                // LineSegment becomes "Tekla Line Segment", while runs of capitals stay together.
                stringType = (type.Namespace.StartsWith("Tekla.Structures.Geometry3d") ? "Tekla " : "") + stringType;
                stringType = System.Text.RegularExpressions.Regex.Replace(stringType, "([a-z])([A-Z])", "$1 $2");
            }

            return stringType;
        }

        /// <summary>
        /// Maps a case-insensitive keyword to a type, for example "Number" or "float" to double.
        /// Unmatched names go to Type.GetType, which returns null when it can't resolve them.
        /// typeString must not be null, because it is uppercased first.
        /// </summary>
        public static Type GetType(string typeString)
        {
            switch (typeString.ToUpperInvariant())
            {
                case "CHARACTER":
                case "STRING":
                case "TEXT":
                    return typeof(string);

                case "INTEGER":
                case "INT32":
                case "INT":
                    return typeof(int);

                case "DOUBLE":
                case "NUMBER":
                case "FLOAT":
                    return typeof(double);

                case "DATE":
                case "TIME":
                case "DATETIME":
                    return typeof(DateTime);
                    
                default:
                    return Type.GetType(typeString);
            }
        }

        /// <summary>
        /// For class Beam : Member&lt;int&gt; checked against Member&lt;&gt;, the test fails on
        /// Beam, then passes on Member&lt;int&gt; because its open definition is Member&lt;&gt;.
        /// The walk returns false when it reaches object or a null base type.
        /// </summary>
        public static bool IsAssignableFromGeneric(this Type typeToCheck, Type generic)
        {
            while (typeToCheck != null && typeToCheck != typeof(object))
            {
                var cur = typeToCheck.IsGenericType ? typeToCheck.GetGenericTypeDefinition() : typeToCheck;
                if (generic.IsAssignableFrom(cur))
                    return true;
                typeToCheck = typeToCheck.BaseType;
            }
            return false;
        }


        /// <summary>
        /// Creates a new instance of this object.
        /// </summary>
        public static Tekla.Structures.Model.Position Clone(this Tekla.Structures.Model.Position position)
        {
            // Exactly these six properties are copied into a fresh Position, so changing the copy
            // leaves the source untouched.
            var copy = new Tekla.Structures.Model.Position();
            copy.Depth = position.Depth;
            copy.DepthOffset = position.DepthOffset;
            copy.Plane = position.Plane;
            copy.PlaneOffset = position.PlaneOffset;
            copy.Rotation = position.Rotation;
            copy.RotationOffset = position.RotationOffset;

            return copy;
        }
        /// <summary>
        /// Creates a new instance of this object.
        /// </summary>
        public static Tekla.Structures.Model.NumberingSeries Clone(this Tekla.Structures.Model.NumberingSeries numberingSeries)
        {
            var copy = new Tekla.Structures.Model.NumberingSeries();
            copy.Prefix = numberingSeries.Prefix;
            copy.StartNumber = numberingSeries.StartNumber;

            return copy;
        }
        /// <summary>
        /// Creates a new instance of this object.
        /// </summary>
        public static Tekla.Structures.Model.Chamfer Clone(this Tekla.Structures.Model.Chamfer chamfer)
        {
            var copy = new Tekla.Structures.Model.Chamfer();
            copy.Type = chamfer.Type;
            copy.X = chamfer.X;
            copy.Y = chamfer.Y;
            copy.DZ1 = chamfer.DZ1;
            copy.DZ2 = chamfer.DZ2;

            return copy;
        }
        /// <summary>
        /// Creates a new instance of this object.
        /// </summary>
        public static Tekla.Structures.Model.Offset Clone(this Tekla.Structures.Model.Offset offset)
        {
            var copy = new Tekla.Structures.Model.Offset();
            copy.Dx = offset.Dx;
            copy.Dy = offset.Dy;
            copy.Dz = offset.Dz;

            return copy;
        }

        /// <summary>
        /// A non-blank Description attribute on the enum field wins; otherwise the name is split
        /// into words.
        /// </summary>
        public static string ToDisplayString(this Enum value)
        {   
            if (value == null)
                return string.Empty;

            // Get the type of the enum
            Type type = value.GetType();

            // Get the field info for the current enum value
            FieldInfo fi = type.GetField(value.ToString());

            // Check if the Description attribute is present
            if (fi != null)
            {
                DescriptionAttribute attribute = fi.GetCustomAttribute<DescriptionAttribute>(false);
                if (attribute != null && !string.IsNullOrWhiteSpace(attribute.Description))
                    return attribute.Description;
            }

            // Also reached for combined flags values, whose ToString form such as "A, B" matches
            // no field, so GetField returns null.
            return SplitPascalCase(value.ToString()); // Return regular enum name
        }

        /// <summary>
        /// Converts a PascalCase string (e.g., "MyEnumValue") into "My Enum Value".
        /// </summary>
        private static string SplitPascalCase(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            // The first pass splits after a lowercase letter or digit before a capital, and the
            // second splits a capital run before its last capital when a lowercase follows:
            // "HTTPServerError" becomes "HTTPServer Error", then "HTTP Server Error".
            return System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(input, "([a-z0-9])([A-Z])", "$1 $2"), @"([A-Z])([A-Z][a-z])", "$1 $2");
        }
    }
}
