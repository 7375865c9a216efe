// Stand-in for Tekla Structures' RebarMesh: the project only names the type and its enums.
namespace Tekla.Structures.Model
{
    public class RebarMesh : Reinforcement
    {
        public enum RebarMeshCrossBarLocationEnum
        {
        }

        public enum RebarMeshSpacingMethodEnum
        {
        }

        public enum RebarMeshTypeEnum
        {
        }
    }
}
