using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GTLink.Tools
{
    /// <summary>
    /// Keeps the GUIDs of the Tekla objects a component made, one file per key (one GUID a line),
    /// in the folder GTLink of the open Tekla model (the temp folder when there is none).
    /// </summary>
    public static class FileHandler
    {
        public static string Folder => Path.Combine(string.IsNullOrEmpty(ModelInteractor.ModelPath) ? Path.GetTempPath() : ModelInteractor.ModelPath, "GTLink");

        private static string GetPath(string key) => Path.Combine(Folder, key + ".txt");

        public static bool FileExists(string key) => key != null && File.Exists(GetPath(key));

        /// <summary>The saved GUIDs, or null when none were saved under the key.</summary>
        public static List<string> LoadGuids(string key) => FileExists(key) ? File.ReadAllLines(GetPath(key)).ToList() : null;

        public static void SaveGuids(string key, IEnumerable<string> guids, ref string errorMessage)
        {
            if (key == null)
                return;
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllLines(GetPath(key), guids);
            }
            catch (Exception ex)
            {
                errorMessage = $"Could not save the object GUIDs to \"{GetPath(key)}\": {ex.Message}";
            }
        }

        public static void DeleteGuids(string key)
        {
            if (FileExists(key))
                File.Delete(GetPath(key));
        }

        public static void RenameFile(string fromKey, string toKey, bool overwrite)
        {
            if (File.Exists(GetPath(toKey)))
            {
                if (!overwrite)
                    return;
                File.Delete(GetPath(toKey));
            }
            File.Move(GetPath(fromKey), GetPath(toKey));
        }
    }
}
