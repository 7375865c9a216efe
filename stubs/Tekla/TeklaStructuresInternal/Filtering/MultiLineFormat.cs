// Part of the Tekla Structures stand-in: the multi-line statement of a filter expression, as written in a selection
// filter file (.SObjGrp): one SECTION_OBJECT_GROUP block a row, one field a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tekla.Structures.Filtering;

namespace Tekla.Structures.TeklaStructuresInternal.Filtering
{
    internal class MultiLineFormat : IFilterExpressionParser, IFilterExpressionGenerator
    {
        private static readonly Dictionary<string, string> OperatorLabels = new Dictionary<string, string>
        {
            { "==", "albl_Equals" }, { "!=", "albl_Does_not_equal" }, { "<", "albl_Smaller_than" },
            { ">", "albl_Bigger_than" }, { "<=", "albl_Smaller_or_equal" }, { ">=", "albl_Bigger_or_equal" }
        };

        public FilterExpression Parse(string text)
        {
            var expression = new FilterExpression();
            List<string> lines = text.Split('\n').Select(l => l.Trim()).ToList();
            for (int i = lines.IndexOf("SECTION_OBJECT_GROUP"); i >= 0; i = lines.IndexOf("SECTION_OBJECT_GROUP", i + 1))
            {
                List<string> f = lines.Skip(i + 2).TakeWhile(l => l != "}").ToList();
                if (lines.ElementAtOrDefault(i + 1) != "{" || f.Count < 9 || !OperatorLabels.ContainsKey(f[5]))
                    throw new FormatException($"invalid row {expression.Rows.Count + 1}");
                expression.Rows.Add(new FilterExpression.Row
                {
                    Open = int.Parse(f[0]), Category = f[1], Property = f[3].StartsWith("pro") ? f[3].Substring(3) : f[3],
                    Operator = f[5], Value = f[7], Close = int.Parse(f[8]), Conjunction = f.ElementAtOrDefault(9) ?? string.Empty
                });
            }
            if (expression.Rows.Count == 0)
                throw new FormatException("no filter rows (SECTION_OBJECT_GROUP) found");
            return expression;
        }

        public string Generate(FilterExpression expression)
        {
            var text = new StringBuilder("TITLE_OBJECT_GROUP \n{\n    Version= 1.05 \n");
            text.Append($"    Count= {expression.Rows.Count} \n");
            foreach (FilterExpression.Row r in expression.Rows)
            {
                string conjunction = r == expression.Rows.Last() ? string.Empty : r.Conjunction == "||" ? "||" : "&&";
                string[] fields =
                {
                    r.Open.ToString(), r.Category, "co_" + r.Category.ToLowerInvariant(), "pro" + r.Property, "albl_" + r.Property,
                    r.Operator, OperatorLabels[r.Operator], r.Value, r.Close.ToString(), conjunction
                };
                text.Append("    SECTION_OBJECT_GROUP \n    {\n");
                foreach (string field in fields)
                    text.Append($"        {field} \n");
                text.Append("        }\n");
            }
            return text.Append("    }\n").ToString();
        }
    }
}
