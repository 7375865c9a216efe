// Stand-in for Tekla Structures' BaseComponent: the base of components, connections, details, seams and custom parts.
// Its attributes go with the object (set, then inserted or modified) and show among its user properties; those set
// since the object was last inserted or modified stay set when it is selected again.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public abstract class BaseComponent : ModelObject
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();
        private Dictionary<string, object> _set = new Dictionary<string, object>();

        public string Name { get; set; } = string.Empty;
        public int Number { get; set; } = -1;

        /// <summary>Loads a saved attribute file; the files hold no attributes here, so the attributes stay as they are.</summary>
        public bool LoadAttributesFromFile(string filename) => !string.IsNullOrEmpty(filename);

        public void SetAttribute(string name, string value) => _attributes[name] = _set[name] = value;

        public void SetAttribute(string name, int value) => _attributes[name] = _set[name] = value;

        public void SetAttribute(string name, double value) => _attributes[name] = _set[name] = value;

        public override bool Select()
        {
            Dictionary<string, object> set = _set;
            if (!base.Select())
                return false;
            _set = set;
            foreach (KeyValuePair<string, object> attribute in set)
                _attributes[attribute.Key] = attribute.Value;
            return true;
        }

        public override bool Insert() => Store(base.Insert);

        public override bool Modify() => Store(base.Modify);

        public bool GetAttribute(string name, ref string value) => Get(name, ref value);

        public bool GetAttribute(string name, ref int value) => Get(name, ref value);

        public bool GetAttribute(string name, ref double value) => Get(name, ref value);

        internal override IEnumerable<KeyValuePair<string, object>> MoreUserProperties() => _attributes;

        private bool Store(System.Func<bool> store)
        {
            Dictionary<string, object> set = _set;
            _set = new Dictionary<string, object>();
            if (store())
                return true;
            _set = set;
            return false;
        }

        private bool Get<T>(string name, ref T value)
        {
            if (!_attributes.TryGetValue(name, out object found) || !(found is T typed))
                return false;
            value = typed;
            return true;
        }

        /// <summary>The object as the model holds it, or as given when the model doesn't hold it.</summary>
        internal static ModelObject Read(ModelObject modelObject) =>
            modelObject == null ? null : ModelStore.Find(modelObject.Identifier)?.Copy() ?? modelObject;
    }
}
