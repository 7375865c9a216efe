// Stand-in for Tekla Structures' internal filter text tools: parsers and generators between filter expressions and
// their two texts, a single-line condition and the multi-line statement of a filter file (.SObjGrp).
using Tekla.Structures.Filtering;

namespace Tekla.Structures.TeklaStructuresInternal.Filtering
{
    public enum FilterExpressionParserType
    {
        SingleLineExpression,
        MultiLineStatement,
        Condition,
        FilterExpression
    }

    public enum FilterExpressionGeneratorType
    {
        Attribute,
        MultilineStatement
    }

    public interface IFilterExpressionParser
    {
        FilterExpression Parse(string text);
    }

    public interface IFilterExpressionGenerator
    {
        string Generate(FilterExpression expression);
    }

    public static class FilterExpressionParserFactory
    {
        public static IFilterExpressionParser CreateParser(FilterExpressionParserType type) =>
            type == FilterExpressionParserType.SingleLineExpression || type == FilterExpressionParserType.Condition
                ? (IFilterExpressionParser)new SingleLineFormat()
                : new MultiLineFormat();
    }

    public static class FilterExpressionGeneratorFactory
    {
        public static IFilterExpressionGenerator CreateGenerator(FilterExpressionGeneratorType type) =>
            type == FilterExpressionGeneratorType.Attribute ? (IFilterExpressionGenerator)new SingleLineFormat() : new MultiLineFormat();
    }
}
