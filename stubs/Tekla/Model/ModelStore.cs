// Stand-in for the model that Tekla Structures keeps: an in-memory store of the objects inserted, each kept as its
// own copy so that only Insert and Modify change what the model holds, with what the model keeps beside each object
// (user and dynamic properties, phase), the phases, the base points and the current work plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    internal static class ModelStore
    {
        internal static readonly object Lock = new object();
        private static readonly SortedDictionary<int, ModelObject> _objects = new SortedDictionary<int, ModelObject>();
        private static readonly Dictionary<int, ObjectData> _data = new Dictionary<int, ObjectData>();
        private static int _nextId = 100;

        internal static bool IsOpen { get; private set; }
        internal static string Name { get; private set; } = string.Empty;
        internal static string Path { get; private set; } = string.Empty;
        internal static SortedDictionary<int, Phase> Phases { get; } = new SortedDictionary<int, Phase>();
        internal static List<BasePoint> BasePoints { get; } = new List<BasePoint>();
        internal static TransformationPlane WorkPlane { get; set; } = new TransformationPlane();

        /// <summary>What the model keeps beside an object.</summary>
        internal sealed class ObjectData
        {
            internal readonly Dictionary<string, object> User = new Dictionary<string, object>();
            internal readonly Dictionary<string, string> Dynamic = new Dictionary<string, string>();
            internal int Phase = 1;
        }

        internal static void Open(string name, string path)
        {
            lock (Lock)
            {
                _objects.Clear();
                _data.Clear();
                _nextId = 100;
                Phases.Clear();
                Phases[1] = new Phase(1, "Phase 1", string.Empty, 1);
                BasePoints.Clear();
                WorkPlane = new TransformationPlane();
                Name = name;
                Path = path;
                IsOpen = true;
            }
        }

        internal static IList<ModelObject> All()
        {
            lock (Lock)
                return _objects.Values.ToList();
        }

        internal static int NewId()
        {
            lock (Lock)
                return ++_nextId;
        }

        internal static ModelObject Find(Identifier identifier)
        {
            if (identifier == null)
                return null;
            lock (Lock)
            {
                if (identifier.ID > 0 && _objects.TryGetValue(identifier.ID, out ModelObject byId))
                    return byId;
                if (identifier.GUID != Guid.Empty)
                    return _objects.Values.FirstOrDefault(o => o.Identifier.GUID == identifier.GUID);
                return null;
            }
        }

        /// <summary>A copy of the stored object, or null.</summary>
        internal static T Read<T>(Identifier identifier) where T : ModelObject => Find(identifier)?.Copy() as T;

        internal static ObjectData DataOf(Identifier identifier)
        {
            lock (Lock)
            {
                ModelObject stored = Find(identifier);
                return stored != null && _data.TryGetValue(stored.Identifier.ID, out ObjectData data) ? data : null;
            }
        }

        /// <summary>Stores the object (replacing the one with its ID); with data, what the model keeps beside it.</summary>
        internal static void Put(ModelObject stored, ObjectData data)
        {
            lock (Lock)
            {
                _objects[stored.Identifier.ID] = stored;
                if (data != null || !_data.ContainsKey(stored.Identifier.ID))
                    _data[stored.Identifier.ID] = data ?? new ObjectData();
            }
        }

        /// <summary>Removes the object and, in turn, what hangs on it.</summary>
        internal static bool Remove(Identifier identifier)
        {
            lock (Lock)
            {
                ModelObject stored = Find(identifier);
                if (stored == null)
                    return false;
                int id = stored.Identifier.ID;
                _objects.Remove(id);
                _data.Remove(id);
                foreach (ModelObject child in _objects.Values.Where(o => o.HangsOn().Any(f => f?.Identifier.ID == id)).ToList())
                    child.Delete();
                return true;
            }
        }
    }
}
