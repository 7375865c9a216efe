namespace GrasshopperTeklaLink.Loader
{
    /// <summary>A link dll found by the loader, with the link and Tekla versions read from it.</summary>
    public class LinkVersionInfo
    {
        public string Path { get; set; }
        public string LinkVersion { get; set; }
        public string LinkVersionString { get; set; }
        public string TeklaVersion { get; set; }
        public string TeklaVersionString { get; set; }

        public override string ToString() => LinkVersionString;
    }

    /// <summary>A running Tekla Structures process.</summary>
    public class TeklaStructuresInstanceInfo
    {
        public string Path { get; set; }
        public string Version { get; set; }
        public string FullVersion { get; set; }
        public string Directory => System.IO.Path.GetDirectoryName(Path);
    }

    /// <summary>An additional dll beside the link.</summary>
    public class DllInfo
    {
        public string Path { get; set; }
        public System.Reflection.AssemblyName Name { get; set; }
    }
}
