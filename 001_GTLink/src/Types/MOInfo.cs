/*
 * Captures a Tekla model object's runtime type and model GUID, and round-trips both through one
 * "assembly-qualified type name;guid" string. Instances come from a live object (GUID looked up
 * through the shared model), from explicit values, or from Parse reading GetMOInfoString output.
 */
using System;
using GTLink.Tools;

namespace GTLink.Types
{
    public class MOInfo
    {
        public Type Type { get; private set; }
        public string Guid { get; private set; }

        public MOInfo(Tekla.Structures.Model.ModelObject mo)
        {
            Type = mo.GetType();
            Guid = ModelInteractor.Model.GetGUIDByIdentifier(mo.Identifier);
        }

        public MOInfo(Type type, string guid)
        {
            Type = type;
            Guid = guid;
        }

        public static MOInfo Parse(string moInfo)
        {
            if (moInfo is null) return null;
            string[] parts = moInfo.Split(';');
            // Exactly one ';' is required; "a;b;c" splits into three parts and returns null.
            if (parts.Length == 2)
            {
                // Type.GetType returns null for a name it cannot resolve.
                Type type = Type.GetType(parts[0]);
                string guid = parts[1];
                return new MOInfo(type, guid);
            }
            return null;
        }

        public string GetMOInfoString()
        {
            return Type.AssemblyQualifiedName + ";" + Guid;
        }

        public override string ToString()
        {
            return GetMOInfoString();
        }
    }
}
