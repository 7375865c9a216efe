// Stand-in for Grasshopper's GH_ValueListItem: a named preset of a value list; its expression gives the value.
using System.Globalization;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>The expression read as text in quotes, a boolean, an integer or a number; else as text.</summary>
        public IGH_Goo Value
        {
            get
            {
                string e = Expression?.Trim() ?? string.Empty;
                if (e.Length >= 2 && e.StartsWith("\"") && e.EndsWith("\""))
                    return new GH_String(e.Substring(1, e.Length - 2));
                if (bool.TryParse(e, out bool b))
                    return new GH_Boolean(b);
                if (int.TryParse(e, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    return new GH_Integer(i);
                if (double.TryParse(e, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return new GH_Number(d);
                return new GH_String(e);
            }
        }
    }
}
