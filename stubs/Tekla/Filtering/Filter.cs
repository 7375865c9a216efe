// Stand-in for Tekla Structures' Filter: writes a filter expression as a filter file (.SObjGrp for selection filters),
// and reads filter files back by name from the model's property folders.
using System.IO;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.TeklaStructuresInternal.Filtering;

namespace Tekla.Structures.Filtering
{
    public enum FilterExpressionFileType
    {
        OBJECT_GROUP_SELECTION,
        OBJECT_GROUP_VIEW
    }

    public class Filter
    {
        private readonly FilterExpression _expression;

        public Filter(FilterExpression filterExpression)
        {
            _expression = filterExpression;
        }

        /// <summary>Writes the file (the type's extension added); returns its path.</summary>
        public string CreateFile(FilterExpressionFileType fileType, string fullFileName)
        {
            string extension = fileType == FilterExpressionFileType.OBJECT_GROUP_SELECTION ? ".SObjGrp" : ".VObjGrp";
            string path = fullFileName.EndsWith(extension) ? fullFileName : fullFileName + extension;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, FilterExpressionGeneratorFactory.CreateGenerator(FilterExpressionGeneratorType.MultilineStatement).Generate(_expression));
            return path;
        }

        /// <summary>The selection filter of this name (or path) in the property folders; null when there is none.</summary>
        internal static FilterExpression Load(string filterName)
        {
            string file = filterName.EndsWith(".SObjGrp") ? filterName : filterName + ".SObjGrp";
            foreach (string directory in EnvironmentFiles.GetStandardPropertyFileDirectories())
            {
                string path = Path.Combine(directory, file);
                if (File.Exists(path))
                    return FilterExpressionParserFactory.CreateParser(FilterExpressionParserType.MultiLineStatement).Parse(File.ReadAllText(path));
            }
            return null;
        }
    }
}
