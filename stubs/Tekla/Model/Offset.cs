// Stand-in for Tekla Structures' Offset: an offset of a part's end.
namespace Tekla.Structures.Model
{
    public class Offset
    {
        public double Dx { get; set; }
        public double Dy { get; set; }
        public double Dz { get; set; }
    }
}
