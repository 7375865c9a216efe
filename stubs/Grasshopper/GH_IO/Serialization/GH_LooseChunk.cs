// Stand-in for GH_IO's GH_LooseChunk: a chunk held in memory that is both written and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GH_IO.Serialization
{
    /// <summary>
    /// In this stub, items live only in the dictionary and the child list. GH_IO's GH_LooseChunk
    /// can also be written to, and read back from, XML or binary, which this stub cannot do.
    /// </summary>
    public class GH_LooseChunk : GH_IWriter, GH_IReader
    {
        private readonly Dictionary<(string, int), object> m_items = new Dictionary<(string, int), object>();
        private readonly List<GH_LooseChunk> m_chunks = new List<GH_LooseChunk>();

        public GH_LooseChunk(string name) : this(name, -1, new GH_Archive()) { }

        private GH_LooseChunk(string name, int index, GH_Archive archive)
        {
            Name = name;
            Index = index;
            Archive = archive;
        }

        public string Name { get; }
        public int Index { get; }
        public GH_Archive Archive { get; }

        private void Set(string name, int index, object value) => m_items[(name, index)] = value;

        private bool TryGet<T>(string name, int index, ref T value)
        {
            if (!m_items.TryGetValue((name, index), out object o) || !(o is T t))
                return false;
            value = t;
            return true;
        }

        private T Get<T>(string name, int index)
        {
            T value = default(T);
            if (!TryGet(name, index, ref value))
                throw new KeyNotFoundException("Item '" + name + "' not found in chunk " + Name);
            return value;
        }

        public void SetBoolean(string name, bool value) => Set(name, -1, value);
        public void SetBoolean(string name, int index, bool value) => Set(name, index, value);
        public void SetInt32(string name, int value) => Set(name, -1, value);
        public void SetInt32(string name, int index, int value) => Set(name, index, value);
        public void SetDouble(string name, double value) => Set(name, -1, value);
        public void SetDecimal(string name, decimal value) => Set(name, -1, value);
        public void SetString(string name, string value) => Set(name, -1, value);
        public void SetString(string name, int index, string value) => Set(name, index, value);
        public void SetGuid(string name, Guid value) => Set(name, -1, value);

        public GH_IWriter CreateChunk(string name) => CreateChunk(name, -1);

        public GH_IWriter CreateChunk(string name, int index)
        {
            var chunk = new GH_LooseChunk(name, index, Archive);
            m_chunks.Add(chunk);
            return chunk;
        }

        public bool ItemExists(string name) => m_items.ContainsKey((name, -1));
        public bool ItemExists(string name, int index) => m_items.ContainsKey((name, index));
        public bool GetBoolean(string name) => Get<bool>(name, -1);
        public int GetInt32(string name) => Get<int>(name, -1);
        public double GetDouble(string name) => Get<double>(name, -1);
        public decimal GetDecimal(string name) => Get<decimal>(name, -1);
        public string GetString(string name) => Get<string>(name, -1);
        public string GetString(string name, int index) => Get<string>(name, index);
        public Guid GetGuid(string name) => Get<Guid>(name, -1);
        public bool TryGetBoolean(string name, ref bool value) => TryGet(name, -1, ref value);
        public bool TryGetBoolean(string name, int index, ref bool value) => TryGet(name, index, ref value);
        public bool TryGetInt32(string name, ref int value) => TryGet(name, -1, ref value);
        public bool TryGetInt32(string name, int index, ref int value) => TryGet(name, index, ref value);
        public bool TryGetDouble(string name, ref double value) => TryGet(name, -1, ref value);
        public bool TryGetDecimal(string name, ref decimal value) => TryGet(name, -1, ref value);
        public bool TryGetString(string name, ref string value) => TryGet(name, -1, ref value);
        public bool TryGetString(string name, int index, ref string value) => TryGet(name, index, ref value);
        public bool TryGetGuid(string name, ref Guid value) => TryGet(name, -1, ref value);

        public GH_IReader FindChunk(string name) => FindChunk(name, -1);
        public GH_IReader FindChunk(string name, int index) => m_chunks.FirstOrDefault(c => c.Name == name && c.Index == index);
    }
}
