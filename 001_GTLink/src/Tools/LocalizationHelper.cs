/*
 * Collects template files from search folders. GetSearchFolders lists the open model's folder,
 * then the semicolon-separated paths of each named advanced option. GetTemplateFolders appends the
 * template folder name to each and keeps only existing directories. GetDefaultFilePaths gathers
 * matching files recursively, and RemoveDuplicates then keeps the first file for each file name.
 * Because earlier entries win, the model folder takes precedence over option paths, which follow
 * in the order the options are given. ContentTypeGroup is a separate holder for a name and a list
 * of property definitions.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using System;

namespace GTLink.Tools
{
    public class LocalizationHelper
    {
        private static readonly char[] PathSeparators = { ';' };

        /// <summary>
        /// Gets file paths recursively in template folder.
        /// </summary>
        /// <param name="templateFolder">Name of the template folder.</param>
        /// <param name="envVariables">Environment variables.</param>
        /// <param name="fileExtensions">List of file extensions.</param>
        /// <returns>List of file paths.</returns>
        public static List<string> GetDefaultFilePaths(string templateFolder, string[] envVariables, List<string> fileExtensions)
        {
            List<string> templateFiles = new List<string>();

            // Null or empty folder entries are skipped before Directory.GetFiles is called.
            IEnumerable<string> folders = GetTemplateFolders(templateFolder, envVariables).Where(f => !String.IsNullOrEmpty(f));

            foreach (string folder in folders)
            {
                foreach (string extension in fileExtensions)
                {
                    // The pattern is "*" plus the extension, e.g. ".rpt" gives "*.rpt", searched
                    // in all subfolders; a file matched by two extensions is added twice and
                    // removed below.
                    templateFiles.AddRange(Directory.GetFiles(folder, "*" + extension, SearchOption.AllDirectories));
                }
            }

            RemoveDuplicates(templateFiles);

            return templateFiles;
        }

        /// <summary>
        /// Gets search folders from the model folder and the paths of the given advanced options.
        /// </summary>
        /// <returns>Combined environment variable paths.</returns>
        public static IEnumerable<string> GetSearchFolders(IEnumerable<string> envVariables)
        {
            List<string> paths = new List<string>();
            // If Connect fails, an empty list is returned and no template folders are found.
            if (TeklaStructures.Connect())
            {
                paths.Add(TeklaStructures.Model.Folder.FolderPath);

                foreach (string variable in envVariables)
                {
                    string envVariable = string.Empty;
                    // Options that are not found are skipped; a found value may hold several paths
                    // separated by ';', with empty pieces dropped.
                    if (TeklaStructuresSettings.GetAdvancedOption(variable, ref envVariable))
                    {
                        var env = envVariable.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries);
                        List<string> environments = new List<string>();
                        foreach (string _path in env)
                        {
                            // A path starting with two backslashes is a UNC path and is kept as
                            // is; other paths have doubled backslashes collapsed repeatedly, so a
                            // run of four backslashes becomes two, then one.
                            if (_path.Substring(0, 2) == @"\\")
                                environments.Add(_path);
                            else
                            {
                                string path = _path;
                                while (path.Contains(@"\\"))
                                    path = path.Replace(@"\\", @"\");

                                environments.Add(path);
                            }
                        }
                        // Paths are appended in the order they appear in the option value, which
                        // sets their precedence in duplicate removal.
                        paths.AddRange(environments);
                    }
                }
            }

            return paths;
        }

        public static IEnumerable<string> GetTemplateFolders(string templateFolder, IEnumerable<string> envVariables)
        {
            // Only combined paths that exist as directories are returned.
            return GetSearchFolders(envVariables).Select(folder => System.IO.Path.Combine(folder, templateFolder)).Where(System.IO.Directory.Exists);
        }

        public static void RemoveDuplicates(IList<string> templateFiles)
        {
            // Walks backwards so RemoveAt(x) never shifts entries still to be visited. Entry x is
            // dropped if any earlier entry has the same file name ignoring case, so the first
            // occurrence survives; e.g. [A\T.rpt, B\t.RPT] keeps only A\T.rpt.
            for (int x = templateFiles.Count - 1; x > -1; x--)
            {
                string fileName = System.IO.Path.GetFileName(templateFiles[x]);
                // A null entry yields a null file name and is removed.
                if (fileName == null)
                {
                    templateFiles.RemoveAt(x);
                    continue;
                }

                for (int y = 0; y < x; y++)
                {
                    if (fileName.Equals(System.IO.Path.GetFileName(templateFiles[y]), StringComparison.InvariantCultureIgnoreCase))
                    {
                        templateFiles.RemoveAt(x);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Named group of property definitions; the constructor starts Definitions as an empty list and
    /// leaves GroupType and FetchableObjectTypes unset.
    /// </summary>
    public sealed class ContentTypeGroup
    {
        public ContentTypeGroup(string name)
        {
            Name = name;
            Definitions = new List<ModelObjectPropertyDefinition>();
        }

        public string Name { get; set; }
        public List<ModelObjectPropertyDefinition> Definitions { get; set; }
        public PropertyGroupType GroupType { get; set; }
        public ProxyObjectType FetchableObjectTypes { get; set; }
    }
}
