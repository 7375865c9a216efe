// Stand-in for Tekla Structures' work plane: the model's current transformation plane, global until set.
namespace Tekla.Structures.Model
{
    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane() => ModelStore.WorkPlane;

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            ModelStore.WorkPlane = plane ?? new TransformationPlane();
            return true;
        }
    }
}
