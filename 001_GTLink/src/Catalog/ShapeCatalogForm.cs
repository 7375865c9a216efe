/*
 * Shape picker dialog that lists the names of the Tekla shape catalog as plain strings and
 * preselects the one equal to SelectedShape. On OK it sets SelectedShape to the first picked name,
 * or else to the trimmed typed text, which may be empty.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class ShapeCatalogForm : CatalogFormBase
    {
        public ShapeCatalogForm() : base("Shape Catalog") { }

        public string SelectedShape { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetShapeItems();
            while (items.MoveNext())
                yield return items.Current.Name;
        }

        protected override bool IsSelected(object item) => (string)item == SelectedShape;

        protected override void Accept(IList<object> items, string text) => SelectedShape = items.Count > 0 ? (string)items[0] : text;
    }
}
