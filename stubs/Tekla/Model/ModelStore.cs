// Stand-in for the model that Tekla Structures keeps: an in-memory store of the objects inserted,
// each kept as its own copy so that only Insert and Modify change what the model holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    internal static class ModelStore
    {
        internal static readonly object Lock = new object();
        private static readonly SortedDictionary<int, ModelObject> _objects = new SortedDictionary<int, ModelObject>();
        private static int _nextId = 100;

        internal static bool IsOpen { get; private set; }
        internal static string Name { get; private set; } = string.Empty;
        internal static string Path { get; private set; } = string.Empty;

        internal static void Open(string name, string path)
        {
            lock (Lock)
            {
                _objects.Clear();
                _nextId = 100;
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

        internal static void Put(ModelObject stored)
        {
            lock (Lock)
                _objects[stored.Identifier.ID] = stored;
        }

        internal static bool Remove(Identifier identifier)
        {
            lock (Lock)
            {
                ModelObject stored = Find(identifier);
                return stored != null && _objects.Remove(stored.Identifier.ID);
            }
        }
    }
}
