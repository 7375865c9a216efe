// Stand-in for Tekla Structures' UI Color: a colour for temporary graphics (red, green, blue and transparency, 0 to 1).
using System;

namespace Tekla.Structures.Model.UI
{
    public class Color
    {
        private readonly double _red, _green, _blue, _transparency;

        public Color(double red, double green, double blue, double transparency = 1.0)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _transparency = transparency;
        }

        public override string ToString() => FormattableString.Invariant($"({_red:0.###},{_green:0.###},{_blue:0.###},{_transparency:0.###})");
    }
}
