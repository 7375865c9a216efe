using Rhino.Geometry;

namespace GTLink.Tools
{
    /// <summary>
    /// Meshing settings for converting breps and SubDs to Tekla faceted breps; null members mean the defaults.
    /// </summary>
    public class MeshingParametersEx
    {
        public MeshingParametersEx(MeshingParameters meshingParameters, int? subDDisplayDensity)
        {
            MeshingParameters = meshingParameters;
            SubDDisplayDensity = subDDisplayDensity;
        }

        public MeshingParameters MeshingParameters { get; }

        /// <summary>Subdivision level used to mesh SubDs.</summary>
        public int? SubDDisplayDensity { get; }
    }
}
