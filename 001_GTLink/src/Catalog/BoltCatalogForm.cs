/*
 * Bolt picker dialog over the Tekla bolt catalog. Each time the base dialog opens it calls
 * LoadItems, lists each bolt as "standard size" and preselects the one matching
 * SelectedBoltStandard and SelectedBoltSize. On OK the first picked bolt is written back to those
 * two properties. Typed text with no bolt picked leaves them unchanged.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class BoltCatalogForm : CatalogFormBase
    {
        public BoltCatalogForm() : base("Bolt Catalog") { }

        public string SelectedBoltStandard { get; set; }

        public string SelectedBoltSize { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            // With no catalog connection the iterator ends at once and the dialog lists nothing.
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetBoltItems();
            while (items.MoveNext())
                yield return items.Current;
        }

        protected override string Describe(object item) => $"{((BoltItem)item).Standard} {((BoltItem)item).Size}";

        /// <summary>
        /// The size is compared as its ToString form, so a SelectedBoltSize set from outside must
        /// be formatted the way Accept writes it, or nothing is preselected.
        /// </summary>
        protected override bool IsSelected(object item) =>
            ((BoltItem)item).Standard == SelectedBoltStandard && ((BoltItem)item).Size.ToString() == SelectedBoltSize;

        protected override void Accept(IList<object> items, string text)
        {
            if (items.Count == 0) return;
            SelectedBoltStandard = ((BoltItem)items[0]).Standard;
            SelectedBoltSize = ((BoltItem)items[0]).Size.ToString();
        }
    }
}
