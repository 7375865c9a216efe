// Stand-in for Tekla Structures' Fitting: a plane that its father part is fitted to.
namespace Tekla.Structures.Model
{
    public class Fitting : Boolean
    {
        public Plane Plane { get; set; } = new Plane();
    }
}
