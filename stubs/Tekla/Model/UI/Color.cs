// Stand-in for Tekla Structures' UI Color: a colour for temporary graphics (red, green, blue and transparency, 0 to 1).
// Nothing is drawn here, so the colour is only taken.
namespace Tekla.Structures.Model.UI
{
    public class Color
    {
        public Color(double red, double green, double blue, double transparency = 1.0)
        {
        }
    }
}
