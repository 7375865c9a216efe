// Stand-in for Tekla Structures' RebarProperties: the bar properties of a rebar set.
namespace Tekla.Structures.Model
{
    public class RebarProperties
    {
        public string Name { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
        public string Grade { get; set; } = string.Empty;
        public double BendingRadius { get; set; }
        public int Class { get; set; }
        public NumberingSeries NumberingSeries { get; set; } = new NumberingSeries();
    }
}
