// Stand-in for Grasshopper's GH_ExternalFile: a plug-in file on disk.
using System.IO;

namespace Grasshopper.Kernel
{
    public class GH_ExternalFile
    {
        public GH_ExternalFile(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Invalid structure in file " + path, path);
            FilePath = Path.GetFullPath(path);
        }

        public string FilePath { get; }
    }
}
