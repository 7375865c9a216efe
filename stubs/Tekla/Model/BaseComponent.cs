// Stand-in for Tekla Structures' BaseComponent: the base of components, connections, details, seams and custom parts.
// Its attributes go with the object (set, then inserted or modified) and show among its user properties; those set
// since the object was last inserted or modified stay set when it is selected again.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model
{
    public abstract class BaseComponent : ModelObject
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();
        private Dictionary<string, object> _set = new Dictionary<string, object>();

        public string Name { get; set; } = string.Empty;
        public int Number { get; set; } = -1;

        /// <summary>Loads the attribute file of that name saved for the component (its catalog item's extension) in the
        /// model's attributes folder, one "name value" a line; "standard" without such a file gives the component's
        /// defaults (no attribute set). Another name without a file is refused.</summary>
        public bool LoadAttributesFromFile(string filename)
        {
            string extension = Catalogs.CatalogData.Components.FirstOrDefault(c => c.Name == Name && c.Number == Number)?.AttributeFileExtension;
            string path = Path.Combine(ModelStore.Path, "attributes", filename + "." + extension);
            if (!File.Exists(path) && filename != "standard")
                return false;
            _set = _attributes.Keys.ToDictionary(n => n, n => (object)null); // gone, also when the object is selected again
            _attributes.Clear();
            foreach (string[] line in File.Exists(path) ? File.ReadLines(path).Select(l => l.Trim().Split(new[] { ' ' }, 2)) : new string[0][])
                if (line.Length == 2)
                    _attributes[line[0]] = _set[line[0]] = int.TryParse(line[1], out int whole) ? whole
                        : double.TryParse(line[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : (object)line[1].Trim();
            return true;
        }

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
                if (attribute.Value == null)
                    _attributes.Remove(attribute.Key);
                else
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
