// Part of the Tekla Structures stand-in: reads the property a filter row names (PART.NAME, PART.PROFILE, OBJECT.TYPE,
// or a user property) from a model object and compares it with the row's value.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Tekla.Structures.Model;

namespace Tekla.Structures.Filtering.Categories
{
    internal static class CategoryValue
    {
        /// <summary>The class each category applies to; other categories apply to every object.</summary>
        private static readonly (string Category, string Type)[] Types =
        {
            ("PART", "Part"), ("ASSEMBLY", "Assembly"), ("BOLT", "BoltGroup"), ("REBAR", "Reinforcement"),
            ("WELD", "BaseWeld"), ("COMPONENT", "BaseComponent")
        };

        internal static bool Compare(ModelObject o, string category, string property, string op, string value)
        {
            string type = Types.FirstOrDefault(t => t.Category == category?.ToUpperInvariant()).Type;
            if (type != null && !IsA(o.GetType(), type))
                return false;
            string actual = Read(o, property) ?? string.Empty;
            // Any operator other than the five listed falls to wildcard equality, while Tekla's
            // filters also have conditions such as contains, starts with and ends with.
            switch (op)
            {
                case "!=": return !Like(actual, value);
                case "<": return Order(actual, value) < 0;
                case ">": return Order(actual, value) > 0;
                case "<=": return Order(actual, value) <= 0;
                case ">=": return Order(actual, value) >= 0;
                default: return Like(actual, value);
            }
        }

        private static bool IsA(Type t, string name) => t != null && (t.Name == name || IsA(t.BaseType, name));

        private static string Read(ModelObject o, string property)
        {
            // Unlike Tekla, which evaluates the row's attribute itself, the value here is found in
            // a fixed order. It is first the object's public field or property of that name,
            // ignoring case and underscores; PROFILE finds Profile and reads its ProfileString.
            // Next comes a user or report property, and otherwise null, which is compared as
            // empty.
            string key = (property ?? string.Empty).Replace("_", string.Empty).ToUpperInvariant();
            if (key == "TYPE" || key == "OBJECTTYPE")
                return o.GetType().Name;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            MemberInfo member = o.GetType().GetMembers(flags)
                .FirstOrDefault(m => (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0) && m.Name.ToUpperInvariant() == key);
            if (member != null)
            {
                object v = member is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)member).GetValue(o);
                PropertyInfo text = v?.GetType().GetProperties(flags).FirstOrDefault(p => p.PropertyType == typeof(string) && p.Name.EndsWith("String"));
                return Convert.ToString(text != null ? text.GetValue(v) : v, CultureInfo.InvariantCulture);
            }
            foreach (string name in new[] { "GetUserProperty", "GetReportProperty" })
            {
                MethodInfo get = o.GetType().GetMethod(name, new[] { typeof(string), typeof(string).MakeByRefType() });
                var args = new object[] { property, string.Empty };
                if (get != null && get.ReturnType == typeof(bool) && (bool)get.Invoke(o, args))
                    return (string)args[1];
            }
            return null;
        }

        /// <summary>Equality with the filter wildcards * and ?, ignoring case.</summary>
        private static bool Like(string actual, string pattern) =>
            Regex.IsMatch(actual, "^" + Regex.Escape(pattern ?? string.Empty).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);

        private static int Order(string actual, string value) =>
            double.TryParse(actual, NumberStyles.Float, CultureInfo.InvariantCulture, out double a)
            && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double b)
                ? a.CompareTo(b)
                : string.CompareOrdinal(actual, value);
    }
}
