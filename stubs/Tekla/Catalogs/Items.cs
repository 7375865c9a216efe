// Stand-in for Tekla Structures' catalog items for materials, bolts and rebars (plain data from the stand-in's catalog).
namespace Tekla.Structures.Catalogs
{
    public class MaterialItem
    {
        public string MaterialName { get; set; } = string.Empty;
    }

    public class BoltItem
    {
        public string Standard { get; set; } = string.Empty;
        public double Size { get; set; }
    }

    public class RebarItem
    {
        public string Grade { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
        public double BendRadius { get; set; }
    }
}
