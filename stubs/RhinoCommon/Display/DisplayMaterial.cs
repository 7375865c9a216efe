// Stand-in for RhinoCommon's Rhino.Display.DisplayMaterial: the colour shaded meshes are drawn in.
using System.Drawing;

namespace Rhino.Display
{
    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }

        public Color Diffuse { get; }
        public double Transparency { get; }
    }
}
