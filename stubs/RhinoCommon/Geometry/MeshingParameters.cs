// Stand-in for RhinoCommon's Rhino.Geometry.MeshingParameters: settings for meshing breps. The stand-in's breps have
// planar faces, which mesh the same whatever the settings, so the presets differ only in name.
namespace Rhino.Geometry
{
    public class MeshingParameters
    {
        public MeshingParameters() { }

        /// <summary>Settings for a density from 0 (coarse) to 1 (dense).</summary>
        public MeshingParameters(double density) { Density = density; }

        internal double Density { get; }

        public static MeshingParameters FastRenderMesh => new MeshingParameters();
        public static MeshingParameters QualityRenderMesh => new MeshingParameters();

        public double MinimumEdgeLength { get; set; }
        public bool JaggedSeams { get; set; }
        public bool ClosedObjectPostProcess { get; set; }
    }
}
