// Part of the Tekla Structures stand-in: the single-line text of a filter expression,
// e.g. (PART.NAME == "BEAM") && ((PART.PROFILE == "HEA*") || (OBJECT.TYPE != "Beam")).
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Tekla.Structures.Filtering;

namespace Tekla.Structures.TeklaStructuresInternal.Filtering
{
    internal class SingleLineFormat : IFilterExpressionParser, IFilterExpressionGenerator
    {
        private static readonly Regex Token = new Regex(
            @"\s*(?:(?<p>[()])|(?<c>&&|\|\||\bAND\b|\bOR\b)|(?<cat>\w+)\.(?<prop>\w+)\s*(?<op>==|!=|<=|>=|<|>|=)\s*(?:""(?<v>[^""]*)""|(?<v>[^\s()]*)))",
            RegexOptions.IgnoreCase);

        public FilterExpression Parse(string text)
        {
            var expression = new FilterExpression();
            FilterExpression.Row row = null;
            int open = 0, position = 0;
            text = text.Trim();
            for (Match m = Token.Match(text); m.Success && m.Index == position; m = m.NextMatch())
            {
                position += m.Length;
                if (m.Groups["p"].Value == "(" && (row == null || row.Conjunction != null))
                    open++;
                else if (m.Groups["p"].Value == ")" && row != null)
                    row.Close++;
                else if (m.Groups["c"].Success && row != null)
                    row.Conjunction = m.Groups["c"].Value.ToUpperInvariant() == "OR" || m.Groups["c"].Value == "||" ? "||" : "&&";
                else if (m.Groups["cat"].Success && (row == null || row.Conjunction != null))
                {
                    row = new FilterExpression.Row
                    {
                        Open = open, Category = m.Groups["cat"].Value.ToUpperInvariant(), Property = m.Groups["prop"].Value.ToUpperInvariant(),
                        Operator = m.Groups["op"].Value == "=" ? "==" : m.Groups["op"].Value, Value = m.Groups["v"].Value
                    };
                    expression.Rows.Add(row);
                    open = 0;
                }
                else
                    break;
            }
            if (position != text.Length || expression.Rows.Count == 0)
                throw new FormatException($"unexpected text at position {position + 1}");
            foreach (FilterExpression.Row r in expression.Rows)
            {
                int wrap = Math.Min(r.Open, r.Close);
                r.Open -= wrap > 0 ? 1 : 0;
                r.Close -= wrap > 0 ? 1 : 0;
            }
            return expression;
        }

        public string Generate(FilterExpression expression)
        {
            var text = new StringBuilder();
            foreach (FilterExpression.Row r in expression.Rows)
            {
                text.Append('(', r.Open + 1).Append($"{r.Category}.{r.Property} {r.Operator} \"{r.Value}\"").Append(')', r.Close + 1);
                if (r != expression.Rows.Last())
                    text.Append(r.Conjunction == "||" ? " || " : " && ");
            }
            return text.ToString();
        }
    }
}
