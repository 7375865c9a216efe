// Stand-in for Tekla Structures' CutPlane: a plane that cuts its father part.
namespace Tekla.Structures.Model
{
    public class CutPlane : Boolean
    {
        public Plane Plane { get; set; } = new Plane();
    }
}
