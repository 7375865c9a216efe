// Stand-in for Tekla Structures' work plane: the stand-in's work plane is always the global one.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane() => new TransformationPlane();
    }

    public class TransformationPlane
    {
        public Matrix TransformationMatrixToLocal { get; } = new Matrix();
        public Matrix TransformationMatrixToGlobal { get; } = new Matrix();
    }
}
