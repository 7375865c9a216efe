using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GTLink.Tools
{
    /// <summary>
    /// User-defined attributes (or component attributes) by name. As text, one attribute a line: the name, a space
    /// (or '=') and the value: an int (3), a float (3.5) or a string in double quotes ("S355").
    /// </summary>
    public class Attributes : Dictionary<string, object>
    {
        public Attributes() { }

        public Attributes(Attributes other) : base(other ?? new Attributes()) { }

        /// <summary>Reads the attributes of a text; a line that can't be read throws unless the warning is suppressed (then it's skipped).</summary>
        public static Attributes Parse(string text, bool supressWarning = false)
        {
            var attributes = new Attributes();
            foreach (var line in (text ?? "").Split('\r', '\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int split = line.IndexOfAny(new[] { ' ', '\t', '=' });
                string value = split > 0 ? line.Substring(split + 1).Trim().TrimStart('=').Trim() : "";
                if (value.Length == 0)
                {
                    if (!supressWarning)
                        throw new FormatException($"Can't read the attribute \"{line}\": write its name and value on one line, e.g. comment \"text\".");
                    continue;
                }
                attributes[line.Substring(0, split)] = ParseValue(value);
            }
            return attributes;
        }

        /// <summary>The attributes of a Tekla property table (GetAllUserProperties / GetAllReportProperties).</summary>
        public static Attributes Parse(Hashtable properties)
        {
            var attributes = new Attributes();
            foreach (DictionaryEntry entry in properties ?? new Hashtable())
                attributes[entry.Key.ToString()] = entry.Value;
            return attributes;
        }

        private static object ParseValue(string value)
        {
            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                return value.Substring(1, value.Length - 2);
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int intValue))
                return intValue;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue))
                return doubleValue;
            return value;
        }

        private static string FormatValue(object value)
        {
            switch (value)
            {
                case int intValue:
                    return intValue.ToString(CultureInfo.InvariantCulture);
                case double doubleValue:
                    var text = doubleValue.ToString("R", CultureInfo.InvariantCulture);
                    return text.Any(c => c == '.' || char.IsLetter(c)) ? text : text + ".0";
                case DateTime date:
                    return ((int)(date - AttributesIO.DATETIME_EPOCH).TotalSeconds).ToString(CultureInfo.InvariantCulture);
                default:
                    return "\"" + Convert.ToString(value, CultureInfo.InvariantCulture) + "\"";
            }
        }

        public override string ToString() => ToString(false);

        /// <summary>One attribute a line; sorted orders them by name (as Tekla's tables come in no order).</summary>
        public string ToString(bool sorted)
            => string.Join("\n", (sorted ? this.OrderBy(a => a.Key, StringComparer.Ordinal) : this.AsEnumerable()).Select(a => a.Key + " " + FormatValue(a.Value)));
    }
}
