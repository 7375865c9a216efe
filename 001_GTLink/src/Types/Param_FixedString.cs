/*
 * Provides a string input whose right-click menu lists a fixed set of choices. AddFixedString
 * fills a private list, and while that list is non-empty the menu shows one checkable item per
 * string. Clicking an item stores that string as the single persistent value, or clears the data
 * when it is already stored. With no strings, the standard Param_String menu appears.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GTLink.Types
{
    public class Param_FixedString : Param_String, IDoubleClickParam
    {
        #region Variables
        /// <summary>
        /// Null until the first AddFixedString and after ClearFixedStrings; HasFixedStrings treats
        /// null and empty alike.
        /// </summary>
        private List<string> _fixedStrings;
        /// <summary>
        /// Gets the enumerator values for this value list.
        /// </summary>
        public List<string> FixedStrings
        {
            get => _fixedStrings;
            private set => _fixedStrings = value;
        }

        /// <summary>
        /// Determines whether this value list has any enumerated sources.
        /// </summary>
        public bool HasFixedStrings => _fixedStrings == null ? false : _fixedStrings.Count > 0;

        /// <summary>
        /// Used as the default source type; unlike in EnumParam, no constructor here changes it.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(AutoValueListComponent);

        public Type DefaultRecipientType { get; set; } = typeof(GH_Panel);
        #endregion

        /// <summary> Constructor for derived types. </summary>
        public Param_FixedString(IGH_InstanceDescription tag)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
        }
        /// <summary> Constructor for derived types. </summary>
        public Param_FixedString(IGH_InstanceDescription tag, GH_ParamAccess access) : this(tag) => Access = access;
        /// <summary> Constructor for derived types. </summary>
        public Param_FixedString(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) : this(tag, access) => SetPersistentData(@default);

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            if (!HasFixedStrings)
            {
                base.AppendAdditionalMenuItems(menu);
                return;
            }

            Menu_AppendWireDisplay(menu);
            Menu_AppendDisconnectWires(menu);
            Menu_AppendReverseParameter(menu);
            Menu_AppendFlattenParameter(menu);
            Menu_AppendGraftParameter(menu);
            Menu_AppendSimplifyParameter(menu);
            Menu_AppendSeparator(menu);
            if (Kind == GH_ParamKind.floating || Kind == GH_ParamKind.input)
            {
                // text stays null, so no item is checked, unless nothing is wired in and exactly
                // one string is stored.
                string text = null;
                if (SourceCount == 0 && PersistentDataCount == 1)
                {
                    GH_String firstItem = PersistentData.get_FirstItem(true);
                    if (firstItem != null) text = firstItem.Value;
                }

                // The check compares with ==, which is ordinal and case-sensitive; items are
                // enabled only with no sources, and Tag holds the string for the click handler.
                foreach (string item in _fixedStrings)
                    Menu_AppendItem(menu, item, Menu_NamedValueClicked, SourceCount == 0, item == text).Tag = item;
            }

            Menu_AppendSeparator(menu);
            this.Menu_AppendDestroyPersistent(menu);
            this.Menu_AppendInternaliseData(menu);
            this.Menu_AppendExtractParameter(menu);

            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        private void Menu_NamedValueClicked(object sender, EventArgs e)
        {
            // Only items whose Tag is a string are handled, which are the ones added by the menu
            // builder.
            if (sender is ToolStripMenuItem item && item.Tag is string)
            {
                string text = null;
                if (SourceCount == 0 && PersistentDataCount == 1)
                {
                    GH_String firstItem = PersistentData.get_FirstItem(true);
                    if (firstItem != null) text = firstItem.Value;
                }

                // Selecting the string that is already stored clears the data instead of adding it
                // again: with "A" stored, clicking "A" empties the parameter, while clicking "B"
                // replaces it with "B".
                var newValue = (string)item.Tag;
                // The undo record is taken before the data changes, so undo restores the previous
                // string.
                RecordUndoEvent("Set: " + newValue);
                PersistentData.Clear();
                if (newValue != text)
                {
                    PersistentData.Append(new GH_String(newValue));
                }
                // Expiring with recompute sends the change downstream at once.
                ExpireSolution(recompute: true);
            }
        }

        public void AddFixedString(string value)
        {
            if (_fixedStrings == null)
                _fixedStrings = new List<string>();

            // Any existing entry that matches when case is ignored is removed first, walking
            // backwards so RemoveAt does not skip items; adding "abc" and then "ABC" leaves only
            // "ABC", at the end.
            for (int i = _fixedStrings.Count - 1; i >= 0; i--)
                if (_fixedStrings[i].Equals(value, StringComparison.OrdinalIgnoreCase))
                    _fixedStrings.RemoveAt(i);

            _fixedStrings.Add(value);
        }

        public void AddFixedStrings(IList<string> values)
        {
            // Adds the values in order, so duplicates within values collapse to their last
            // spelling.
            foreach (string value in values)
                AddFixedString(value);
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        public virtual void RefreshStrings()
        {
        }

        /// <summary>
        /// Clear all named values.
        /// </summary>
        public void ClearFixedStrings()
        {
            // There is no base list to reset; once this is null, the menu falls back to the
            // standard one.
            _fixedStrings = null;
        }

        /// <summary>
        /// Check to see if a value already exists.
        /// </summary>
        public bool StringExists(string value) => _fixedStrings?.Contains(value) ?? false;

        public override Guid ComponentGuid => new Guid("b803aa0f-e59f-42eb-80ba-4b7ea9c2eaa4");
    }
}
