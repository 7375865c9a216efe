// Stand-in for GH_IO's chunk interfaces: a named chunk of items (name and index keyed) and child chunks.
using System;

namespace GH_IO.Serialization
{
    public interface GH_IChunk
    {
        string Name { get; }
        int Index { get; }
        GH_Archive Archive { get; }
    }

    /// <summary>
    /// Only these item kinds and overloads are declared in this stub. GH_IO's writer and reader
    /// also handle other kinds, for example byte arrays and colours, as well as indexed doubles.
    /// </summary>
    public interface GH_IWriter : GH_IChunk
    {
        void SetBoolean(string name, bool value);
        void SetBoolean(string name, int index, bool value);
        void SetInt32(string name, int value);
        void SetInt32(string name, int index, int value);
        void SetDouble(string name, double value);
        void SetDecimal(string name, decimal value);
        void SetString(string name, string value);
        void SetString(string name, int index, string value);
        void SetGuid(string name, Guid value);
        GH_IWriter CreateChunk(string name);
        GH_IWriter CreateChunk(string name, int index);
    }

    public interface GH_IReader : GH_IChunk
    {
        bool ItemExists(string name);
        bool ItemExists(string name, int index);
        bool GetBoolean(string name);
        int GetInt32(string name);
        double GetDouble(string name);
        decimal GetDecimal(string name);
        string GetString(string name);
        string GetString(string name, int index);
        Guid GetGuid(string name);
        bool TryGetBoolean(string name, ref bool value);
        bool TryGetBoolean(string name, int index, ref bool value);
        bool TryGetInt32(string name, ref int value);
        bool TryGetInt32(string name, int index, ref int value);
        bool TryGetDouble(string name, ref double value);
        bool TryGetDecimal(string name, ref decimal value);
        bool TryGetString(string name, ref string value);
        bool TryGetString(string name, int index, ref string value);
        bool TryGetGuid(string name, ref Guid value);
        GH_IReader FindChunk(string name);
        GH_IReader FindChunk(string name, int index);
    }
}
