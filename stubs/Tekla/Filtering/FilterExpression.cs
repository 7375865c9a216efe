// Stand-in for Tekla Structures' FilterExpression: a selection filter's conditions, as the rows of a filter file.
// Each row compares a property of a category (PART.NAME, OBJECT.TYPE, ...) with a value, may open or close
// parentheses and joins the next row with && or ||.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Filtering.Categories;

namespace Tekla.Structures.Filtering
{
    public class FilterExpression
    {
        internal class Row
        {
            internal int Open;
            internal string Category;
            internal string Property;
            internal string Operator;
            internal string Value;
            internal int Close;
            internal string Conjunction;
        }

        internal readonly List<Row> Rows = new List<Row>();

        /// <summary>Whether the object meets the conditions; && binds before ||.</summary>
        internal bool Matches(Model.ModelObject modelObject)
        {
            var tokens = new List<object>();
            foreach (Row row in Rows)
            {
                tokens.AddRange(Enumerable.Repeat<object>("(", row.Open));
                tokens.Add(CategoryValue.Compare(modelObject, row.Category, row.Property, row.Operator, row.Value));
                tokens.AddRange(Enumerable.Repeat<object>(")", row.Close));
                if (row != Rows.Last())
                    tokens.Add(row.Conjunction == "||" ? "||" : "&&");
            }
            int i = 0;
            return tokens.Count == 0 || Or(tokens, ref i);
        }

        private static bool Or(List<object> t, ref int i)
        {
            bool result = And(t, ref i);
            while (i < t.Count && "||".Equals(t[i]))
            {
                i++;
                result |= And(t, ref i);
            }
            return result;
        }

        private static bool And(List<object> t, ref int i)
        {
            bool result = Term(t, ref i);
            while (i < t.Count && "&&".Equals(t[i]))
            {
                i++;
                result &= Term(t, ref i);
            }
            return result;
        }

        private static bool Term(List<object> t, ref int i)
        {
            if (i < t.Count && "(".Equals(t[i]))
            {
                i++;
                bool inner = Or(t, ref i);
                if (i < t.Count && ")".Equals(t[i]))
                    i++;
                return inner;
            }
            return i < t.Count && t[i++] is bool value && value;
        }
    }
}
