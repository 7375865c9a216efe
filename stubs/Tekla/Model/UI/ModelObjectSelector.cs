// Stand-in for Tekla Structures' UI selection: the objects selected in Tekla, as the host set them.
using System.Collections;
using System.Linq;

namespace Tekla.Structures.Model.UI
{
    public class ModelObjectSelector
    {
        public ModelObjectEnumerator GetSelectedObjects() =>
            new ModelObjectEnumerator(StandIn.TeklaHost.SelectedObjects().ToList());

        public bool Select(ArrayList objects) => Select(objects, false);

        public bool Select(ArrayList objects, bool showDimensions)
        {
            StandIn.TeklaHost.SetSelection((objects ?? new ArrayList()).OfType<ModelObject>().Select(o => o.Identifier));
            return true;
        }
    }
}
