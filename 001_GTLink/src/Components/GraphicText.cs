using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    /// <summary>A text waiting to be drawn in the Tekla views.</summary>
    public class GraphicText
    {
        /// <summary>
        /// Only stores the values and checks nothing, so a null text or location is passed on to
        /// the drawing step as given.
        /// </summary>
        public GraphicText(Point location, string text, Color color)
        {
            Location = location;
            Text = text;
            Color = color;
        }

        public Point Location { get; }

        public string Text { get; }

        public Color Color { get; }
    }
}
