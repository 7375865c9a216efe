/*
 * Component picker dialog over the Tekla component catalog. Each item shows its UI name, or "name
 * (number)" when that is blank. The item whose name and number both match SelectedItem is
 * preselected. On OK the first picked item becomes SelectedItem. With none picked, non-empty typed
 * text is looked up through ComponentHelper, and SelectedItem keeps its old value if that lookup
 * returns null.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class ComponentCatalogForm : CatalogFormBase
    {
        public ComponentCatalogForm() : base("Component Catalog") { }

        public ComponentItem SelectedItem { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetComponentItems();
            while (items.MoveNext())
                yield return items.Current;
        }

        protected override string Describe(object item)
        {
            var componentItem = (ComponentItem)item;
            return string.IsNullOrWhiteSpace(componentItem.UIName) ? $"{componentItem.Name} ({componentItem.Number})" : componentItem.UIName;
        }

        protected override bool IsSelected(object item) =>
            SelectedItem != null && ((ComponentItem)item).Name == SelectedItem.Name && ((ComponentItem)item).Number == SelectedItem.Number;

        protected override void Accept(IList<object> items, string text)
        {
            if (items.Count > 0)
                SelectedItem = (ComponentItem)items[0];
            else if (text.Length > 0)
                SelectedItem = ComponentHelper.GetComponentItem(text) ?? SelectedItem;
        }
    }
}
