// Stand-in for Tekla Structures' Component: a component made from its input (objects, points, polygons).
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class Component : BaseComponent
    {
        private ComponentInput _input;

        public ComponentInput GetComponentInput() => _input;

        public bool SetComponentInput(ComponentInput input)
        {
            _input = input;
            return true;
        }

        internal override IEnumerable<ModelObject> HangsOn() => _input?.Objects() ?? Enumerable.Empty<ModelObject>();
    }
}
