/*
 * Material picker dialog that lists the material names of the Tekla material catalog as plain
 * strings, so the base's default ToString description applies. The name equal to SelectedMaterial
 * is preselected. On OK, SelectedMaterial takes the first picked name or else the trimmed typed
 * text, even when that is empty.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class MaterialCatalogForm : CatalogFormBase
    {
        public MaterialCatalogForm() : base("Material Catalog") { }

        public string SelectedMaterial { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetMaterialItems();
            while (items.MoveNext())
                yield return items.Current.MaterialName;
        }

        protected override bool IsSelected(object item) => (string)item == SelectedMaterial;

        protected override void Accept(IList<object> items, string text) => SelectedMaterial = items.Count > 0 ? (string)items[0] : text;
    }
}
