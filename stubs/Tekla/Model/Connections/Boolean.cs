// Stand-in for Tekla Structures' Boolean: a cut, fitting, chamfer or added part that hangs on its father part.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public abstract class Boolean : ModelObject
    {
        public ModelObject Father { get; set; }

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };
    }
}
