// Stand-in for Tekla Structures' EnvironmentFiles: the folders Tekla searches for property files (filters, attributes).
// Here that is the open model's folder and its attributes folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Dialog.UIControls
{
    public static class EnvironmentFiles
    {
        public static List<string> GetStandardPropertyFileDirectories() =>
            new List<string> { Path.Combine(Model.ModelStore.Path, "attributes"), Model.ModelStore.Path };

        /// <summary>The names (without extension) of the files with this extension in the folders, each once.</summary>
        public static List<string> GetMultiDirectoryFileList(List<string> directories, string extension) =>
            directories.Where(Directory.Exists)
                .SelectMany(d => Directory.GetFiles(d, "*." + extension.TrimStart('.')))
                .Select(Path.GetFileNameWithoutExtension)
                .Distinct()
                .OrderBy(n => n)
                .ToList();
    }
}
