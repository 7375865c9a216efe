// Stand-in for Tekla Structures' Datatype.Settings: the model's unit settings. The stand-in's model works in millimetres.
using System.Collections.Generic;

namespace Tekla.Structures.Datatype
{
    public static class Settings
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "distance_unit", Distance.UnitType.Millimeter }
        };

        public static bool TryGetValue(string name, out object value) => _values.TryGetValue(name, out value);
    }
}
