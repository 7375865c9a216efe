using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    /// <summary>A mesh waiting to be drawn in the Tekla views, with its colour.</summary>
    public class GraphicMesh
    {
        public GraphicMesh(Mesh mesh, Color color)
        {
            Mesh = mesh;
            Color = color;
        }

        /// <summary>
        /// FaceCount reads Triangles as three vertex indices per face, so 12 entries give 4
        /// graphics objects.
        /// </summary>
        public Mesh Mesh { get; }

        public Color Color { get; }

        /// <summary>Number of triangles; each is one graphics object once drawn.</summary>
        public int FaceCount => Mesh.Triangles.Count / 3;
    }
}
