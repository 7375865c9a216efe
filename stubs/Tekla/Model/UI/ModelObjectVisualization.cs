// Stand-in for Tekla Structures' ModelObjectVisualization: temporary colours of objects in the views, kept as the
// views show them (StandIn.Views).
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model.UI
{
    public static class ModelObjectVisualization
    {
        public static bool SetTemporaryState(List<ModelObject> objects, Color color)
        {
            Views.SetColor(objects.Select(o => o.Identifier.ID), color.ToString());
            return true;
        }

        public static bool ClearAllTemporaryStates()
        {
            Views.ClearColors();
            return true;
        }
    }
}
