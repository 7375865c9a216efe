/*
 * Opens Tekla Structures catalog dialogs so a user can pick a material, profile, shape, component,
 * reinforcement, property definitions, phase or bolt. Each form is created once in a static
 * property and reused, so a selection made in one call carries over into the next. Every Pick
 * method first presets the form's selection from its argument. It then shows the form modally at
 * the mouse cursor through ShowDialog, and reads the selection back only when the dialog closes
 * with OK. On cancel it yields null, -1 or the passed-in bolt, depending on the method.
 */
using GTLink.Tools;
using System.Collections.Generic;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;

namespace GTLink.Catalog
{
    public static class Catalogs
    {
        #region Members
        /// <summary>
        /// The forms are built when the class is first used; the setters are private and no code
        /// here assigns them again.
        /// </summary>
        public static MaterialCatalogForm MaterialCatalog { get; private set; } = new MaterialCatalogForm();

        public static ProfileCatalogForm ProfileCatalog { get; private set; } = new ProfileCatalogForm();

        public static ShapeCatalogForm ShapeCatalog { get; private set; } = new ShapeCatalogForm();

        public static ComponentCatalogForm ComponentCatalog { get; private set; } = new ComponentCatalogForm();

        public static ReinforcementCatalogForm ReinforcementCatalog { get; private set; } = new ReinforcementCatalogForm();

        public static PropertyCatalogForm PropertyCatalog { get; private set; } = new PropertyCatalogForm();

        public static PhaseCatalogForm PhaseCatalog { get; private set; } = new PhaseCatalogForm();

        public static BoltCatalogForm BoltCatalog { get; private set; } = new BoltCatalogForm();
        #endregion

        #region Methods
        public static string PickMaterial(string currentMaterial)
        {
            MaterialCatalog.SelectedMaterial = currentMaterial;
            // Null means the dialog was cancelled, while an OK with no selection returns an empty
            // string, so callers can tell the two apart.
            return
                ShowDialog(MaterialCatalog) == System.Windows.Forms.DialogResult.OK ?
                MaterialCatalog.SelectedMaterial ?? "" :
                null;
        }

        public static string PickProfile(string currentProfile)
        {
            ProfileCatalog.SelectedProfile = currentProfile;
            return
                ShowDialog(ProfileCatalog) == System.Windows.Forms.DialogResult.OK ?
                ProfileCatalog.SelectedProfile ?? "" :
                null;
        }

        public static string PickShape(string currentShape)
        {
            ShapeCatalog.SelectedShape = currentShape;
            return
                ShowDialog(ShapeCatalog) == System.Windows.Forms.DialogResult.OK ?
                ShapeCatalog.SelectedShape ?? "" :
                null;
        }

        public static ComponentItem PickComponent(ComponentItem currentItem)
        {
            // A null argument keeps whatever the shared form last held, for example the item
            // picked in the previous call.
            if (currentItem != null) ComponentCatalog.SelectedItem = currentItem;
            return
                ShowDialog(ComponentCatalog) == System.Windows.Forms.DialogResult.OK ?
                ComponentCatalog.SelectedItem :
                null;
        }

        public static RebarItem PickReinforcement(RebarItem currentItem)
        {
            if (currentItem != null)
                ReinforcementCatalog.SelectedItem = currentItem;
            return
                ShowDialog(ReinforcementCatalog) == System.Windows.Forms.DialogResult.OK ?
                ReinforcementCatalog.SelectedItem :
                null;
        }

        public static IList<ModelObjectPropertyDefinition> PickPropertyDefinitions(IList<ModelObjectPropertyDefinition> currentItems)
        {
            if (currentItems != null) PropertyCatalog.SelectedItems = currentItems;
            return
                ShowDialog(PropertyCatalog) == System.Windows.Forms.DialogResult.OK ?
                PropertyCatalog.SelectedItems :
                null;
        }

        public static int PickPhase(int currentPhase)
        {
            PhaseCatalog.SelectedPhase = currentPhase;
            // A cancelled dialog returns -1 instead of a phase number.
            return
                ShowDialog(PhaseCatalog) == System.Windows.Forms.DialogResult.OK ?
                PhaseCatalog.SelectedPhase : -1;
        }

        public static BoltItem PickBoltStandardAndSize(BoltItem boltItem)
        {
            // boltItem must not be null, because its Size and Standard are read before the dialog
            // opens.
            BoltCatalog.SelectedBoltSize = boltItem.Size.ToString();
            BoltCatalog.SelectedBoltStandard = boltItem.Standard;
            BoltItem item = new BoltItem();
            if (ShowDialog(BoltCatalog) == System.Windows.Forms.DialogResult.OK)
            {
                // The size comes back as text: a value such as "20" becomes 20.0, while text that
                // doesn't parse under the current culture becomes 0.
                if (!double.TryParse(BoltCatalog.SelectedBoltSize, out double size))
                    size = 0;
                item.Size = size;
                item.Standard = BoltCatalog.SelectedBoltStandard ?? string.Empty;
            }
            else
            {
                // On cancel the caller's own instance is returned unchanged, not a copy.
                item = boltItem;
            }
            return item;
        }
        #endregion

        #region Utility methods
        private static System.Windows.Forms.DialogResult ShowDialog(ApplicationFormBase form)
        {
            // Places the dialog's top-left corner at the current mouse position in screen
            // coordinates.
            form.SetDesktopLocation(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            return form.ShowDialog();
        }
        #endregion
    }
}
