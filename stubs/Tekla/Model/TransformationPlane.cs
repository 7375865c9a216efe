// Stand-in for Tekla Structures' TransformationPlane: a coordinate system and the matrices to and from it.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class TransformationPlane
    {
        public TransformationPlane()
            : this(new CoordinateSystem())
        {
        }

        public TransformationPlane(CoordinateSystem coordinateSystem)
        {
            TransformationMatrixToLocal = MatrixFactory.ToCoordinateSystem(coordinateSystem);
            TransformationMatrixToGlobal = MatrixFactory.FromCoordinateSystem(coordinateSystem);
        }

        public Matrix TransformationMatrixToLocal { get; }
        public Matrix TransformationMatrixToGlobal { get; }
    }
}
