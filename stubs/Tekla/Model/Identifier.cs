// Stand-in for Tekla Structures' Identifier: an object's ID and GUID in the model.
using System;

namespace Tekla.Structures
{
    public class Identifier
    {
        public int ID;
        public Guid GUID;

        public Identifier()
        {
        }

        public Identifier(int id)
        {
            ID = id;
        }

        public Identifier(Guid guid)
        {
            GUID = guid;
        }

        public Identifier(string guid)
        {
            Guid.TryParse(guid, out GUID);
        }

        public bool IsValid() => ID > 0 || GUID != Guid.Empty;

        public bool Equals(Identifier other) => other != null && ID == other.ID && GUID == other.GUID;

        public override bool Equals(object obj) => Equals(obj as Identifier);

        public override int GetHashCode() => ID != 0 ? ID : GUID.GetHashCode();

        public override string ToString() => ID.ToString();
    }
}
