/*
 * Profile picker dialog that lists the profile names of the Tekla library profile catalog as plain
 * strings and preselects the one equal to SelectedProfile. On OK it sets SelectedProfile to the
 * first picked name, or, with none picked, to the trimmed typed text, which may be empty.
 */
using System.Collections.Generic;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public class ProfileCatalogForm : CatalogFormBase
    {
        public ProfileCatalogForm() : base("Profile Catalog") { }

        public string SelectedProfile { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) yield break;
            var items = catalogHandler.GetLibraryProfileItems();
            while (items.MoveNext())
                yield return items.Current.ProfileName;
        }

        protected override bool IsSelected(object item) => (string)item == SelectedProfile;

        protected override void Accept(IList<object> items, string text) => SelectedProfile = items.Count > 0 ? (string)items[0] : text;
    }
}
