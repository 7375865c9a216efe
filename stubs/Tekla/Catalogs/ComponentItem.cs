// Stand-in for Tekla Structures' ComponentItem: a connection, detail, seam, component or custom part of the catalog.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace Tekla.Structures.Catalogs
{
    public class ComponentItem
    {
        public enum ComponentTypeEnum
        {
            CONNECTION,
            DETAIL,
            SEAM,
            COMPONENT,
            CUSTOM_PART
        }

        public string Name { get; set; } = string.Empty;
        public int Number { get; set; }
        public ComponentTypeEnum Type { get; set; }
        public string UIName { get; set; } = string.Empty;
        public string AttributeFileExtension { get; set; } = string.Empty;

        /// <summary>The types of the input items a component or plug-in takes, in order; null when the catalog lists none.</summary>
        internal List<InputItem.InputTypeEnum> InputTypes;

        /// <summary>Reads the catalog's item with this name, number and type.</summary>
        public bool Select(string name, int number, ComponentTypeEnum type)
        {
            ComponentItem item = CatalogData.Components.FirstOrDefault(c => c.Name == name && c.Number == number && c.Type == type);
            if (item == null)
                return false;
            Name = item.Name;
            Number = item.Number;
            Type = item.Type;
            UIName = item.UIName;
            AttributeFileExtension = item.AttributeFileExtension;
            return true;
        }

        internal ComponentItem Copy() => (ComponentItem)MemberwiseClone();
    }
}
