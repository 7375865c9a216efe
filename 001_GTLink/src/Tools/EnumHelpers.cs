using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel.Types;

namespace GTLink.Tools
{
    public static class EnumHelpers
    {
        /// <summary>
        /// Reads an enum value from the value itself, another enum, a number, or a text holding the name or the number
        /// (also "NAME (n)" as value lists show them). Goo is unwrapped first. Null when nothing matches.
        /// </summary>
        public static TEnum? ObjectToEnumValue<TEnum>(this object value) where TEnum : struct
        {
            while (value is IGH_Goo)
                value = value.GetType().GetProperty("Value")?.GetValue(value);

            switch (value)
            {
                case null:
                    return null;
                case TEnum enumValue:
                    return enumValue;
                case Enum other:
                    return ObjectToEnumValue<TEnum>(other.ToString()) ?? ObjectToEnumValue<TEnum>(Convert.ToInt64(other));
                case string text:
                    text = text.Trim();
                    if (text.Length == 0)
                        return null;
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
                        return ObjectToEnumValue<TEnum>(number);
                    if (Enum.TryParse(text.Replace(' ', '_'), true, out TEnum parsed) && Enum.IsDefined(typeof(TEnum), parsed))
                        return parsed;
                    var parts = text.Split(new[] { '(', ')', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    return parts.Length > 1 || parts[0] != text ? parts.Select(p => ObjectToEnumValue<TEnum>(p)).FirstOrDefault(p => p != null) : null;
                case IConvertible convertible:
                    try
                    {
                        var enumObject = Enum.ToObject(typeof(TEnum), Convert.ToInt64(convertible, CultureInfo.InvariantCulture));
                        return Enum.IsDefined(typeof(TEnum), enumObject) ? (TEnum?)enumObject : null;
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>Text in title case, underscores as spaces ("PAD_FOOTING" gives "Pad Footing").</summary>
        public static string ToTitleCase(string text) => text?.Replace('_', ' ').ToTitleCase();

        /// <summary>The enum's name in title case, underscores as spaces.</summary>
        public static string ToTitleCase(this Enum value) => ToTitleCase(value?.ToString());

        /// <summary>The enum's values and names in declaration order, one name per value.</summary>
        public static IEnumerable<KeyValuePair<int, string>> GetKeyValues<TEnum>() where TEnum : struct
        {
            return typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => new KeyValuePair<int, string>(Convert.ToInt32(f.GetValue(null)), f.Name))
                .GroupBy(kvp => kvp.Key)
                .Select(g => g.First());
        }
    }
}
