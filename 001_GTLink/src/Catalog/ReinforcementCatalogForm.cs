/*
 * Rebar picker dialog over the Tekla rebar catalog, showing each item as "grade; size" via
 * ReinforcementHelper. The item with the same grade and size as SelectedItem is preselected. On OK
 * the first picked item becomes SelectedItem. With none picked, non-empty typed text is looked up
 * by ReinforcementHelper.GetRebarItem, and SelectedItem becomes null when that finds no match.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class ReinforcementCatalogForm : CatalogFormBase
    {
        public ReinforcementCatalogForm() : base("Reinforcement Catalog") { }

        public RebarItem SelectedItem { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetRebarItems();
            while (items.MoveNext())
                yield return items.Current;
        }

        protected override string Describe(object item) => ReinforcementHelper.GetRebarString((RebarItem)item);

        protected override bool IsSelected(object item) =>
            SelectedItem != null && ((RebarItem)item).Grade == SelectedItem.Grade && ((RebarItem)item).Size == SelectedItem.Size;

        protected override void Accept(IList<object> items, string text)
        {
            if (items.Count > 0)
                SelectedItem = (RebarItem)items[0];
            else if (text.Length > 0)
                SelectedItem = ReinforcementHelper.GetRebarItem(text);
        }
    }
}
