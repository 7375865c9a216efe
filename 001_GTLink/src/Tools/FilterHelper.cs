using System;
using System.IO;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Filtering;
using Tekla.Structures.TeklaStructuresInternal.Filtering;

namespace GTLink.Tools
{
    /// <summary>
    /// Selection filters: parses filter text into Tekla filter expressions, writes them as filter files and finds filter files.
    /// </summary>
    public static class FilterHelper
    {
        public const string FilterExtension = ".SObjGrp";

        /// <summary>Parses filter text; on failure returns null and sets <paramref name="errors"/>.</summary>
        public static FilterExpression Parse(string expression, FilterExpressionParserType? parserType, ref string errors)
        {
            try
            {
                return FilterExpressionParserFactory.CreateParser(parserType ?? FilterExpressionParserType.MultiLineStatement).Parse(expression);
            }
            catch (Exception ex)
            {
                errors = $"Filter expression could not be parsed: {ex.Message}";
                return null;
            }
        }

        /// <summary>Writes the expression as a selection filter file; returns the file written (null on failure).</summary>
        public static string CreateFilter(FilterExpression filterExpression, string fileName, ref string errors)
        {
            try
            {
                return new Filter(filterExpression).CreateFile(FilterExpressionFileType.OBJECT_GROUP_SELECTION, fileName);
            }
            catch (Exception ex)
            {
                errors = $"Filter could not be created: {ex.Message}";
                return null;
            }
        }

        /// <summary>The path of a selection filter in the model and environment property folders (may not exist).</summary>
        public static string FindFilterFile(string name)
        {
            string fileName = name.EndsWith(FilterExtension) ? name : name + FilterExtension;
            if (Path.IsPathRooted(fileName))
                return fileName;
            foreach (string directory in EnvironmentFiles.GetStandardPropertyFileDirectories())
            {
                string path = Path.Combine(directory, fileName);
                if (File.Exists(path))
                    return path;
            }
            return fileName;
        }
    }
}
