// Stand-in for Tekla Structures' pour objects, pour breaks and pour units. Pours are formed by Tekla's pour
// management, which the stand-in has not: a pour holds no parts.
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class PourObject : ModelObject
    {
        public ModelObjectEnumerator GetParts() => new ModelObjectEnumerator(Enumerable.Empty<ModelObject>());

        public Solid GetSolid() => new Solid(Enumerable.Empty<Point[]>());
    }

    public class PourBreak : ModelObject
    {
    }

    public class PourUnit : ModelObject
    {
    }
}
