using Grasshopper.Kernel.Data;

namespace GTLink.Components
{
    /// <summary>Where one created object goes in the output tree: its branch and index.</summary>
    public class DataInfo
    {
        public GH_Path Path { get; }
        public int Index { get; }

        public DataInfo(GH_Path path, int index)
        {
            Path = path;
            Index = index;
        }
    }
}
