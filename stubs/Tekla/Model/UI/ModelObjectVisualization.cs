// Stand-in for Tekla Structures' ModelObjectVisualization: temporary colours of objects in the views; there are no views here.
using System.Collections.Generic;

namespace Tekla.Structures.Model.UI
{
    public static class ModelObjectVisualization
    {
        public static bool SetTemporaryState(List<ModelObject> objects, Color color) => true;

        public static bool ClearAllTemporaryStates() => true;
    }
}
