/*
 * Provides an integer input whose choices are the members of TEnum. The constructor loads each
 * name and integer from EnumHelpers into two lists: a private one that builds the right-click menu
 * and the base one. Clicking a menu item stores its integer as the single persistent value, or
 * clears the data when that integer is already stored. Incoming data is converted to TEnum by
 * EnumHelpers and wrapped in EnumGoo.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GTLink.Types
{
    public class EnumParam<TEnum> : Param_Integer, IDoubleClickParam where TEnum : struct, IConvertible
    {
        /// <summary>
        /// Name and integer pairs for the context menu; null until the first AddNamedValue and
        /// reset to null by ClearNamedValues.
        /// </summary>
        private List<NamedValue> m_namedValues;

        public Type DefaultSourceType { get; set; } = typeof(AutoValueListComponent);

        public Type DefaultRecipientType { get; set; } = typeof(GH_Panel);

        public EnumParam(IGH_InstanceDescription tag, Type componentType = null, bool sortByName = false)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            DefaultSourceType = componentType ?? typeof(AutoValueListComponent);
            // Each pair's Key becomes the integer and its Value the name, so ordering by Value
            // lists the menu alphabetically by name; otherwise the order EnumHelpers returns is
            // kept.
            if (sortByName)
            {
                foreach (var kvp in EnumHelpers.GetKeyValues<TEnum>().OrderBy(s => s.Value))
                    AddNamedValue(kvp.Value, kvp.Key);
            }
            else
            {
                foreach (var kvp in EnumHelpers.GetKeyValues<TEnum>())
                    AddNamedValue(kvp.Value, kvp.Key);
            }
        }
        public EnumParam(IGH_InstanceDescription tag, TEnum defaultValue) : this(tag, GH_ParamAccess.item, defaultValue) { }
        public EnumParam(IGH_InstanceDescription tag, GH_ParamAccess access, Type componentType = null,
            bool sortByName = false)
            : this(tag, componentType, sortByName) => Access = access;
        public EnumParam(IGH_InstanceDescription tag, GH_ParamAccess access, object @default, Type componentType = null,
            bool sortByName = false, bool multiselection = false)
            : this(tag, access, componentType, sortByName) => SetPersistentData(@default);

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            if (!HasNamedValues)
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
                // int.MinValue + 1 means no current value, so no item is checked unless nothing is
                // wired in and exactly one integer is stored.
                int num = int.MinValue + 1;
                if (SourceCount == 0 && PersistentDataCount == 1)
                {
                    GH_Integer firstItem = base.PersistentData.get_FirstItem(true);
                    if (firstItem != null) num = firstItem.Value;
                }

                // Items are enabled only while there are no sources, and each keeps its NamedValue
                // in Tag for the click handler.
                foreach (var item in m_namedValues)
                    Menu_AppendItem(menu, item.Name, Menu_NamedValueClicked, SourceCount == 0, item.Value == num).Tag =
                        item;
            }

            Menu_AppendSeparator(menu);
            this.Menu_AppendDestroyPersistent(menu);
            this.Menu_AppendInternaliseData(menu);
            this.Menu_AppendExtractParameter(menu);
            this.Menu_AppendExpression(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        private void Menu_NamedValueClicked(object sender, EventArgs e)
        {
            int num = int.MinValue + 1;
            if (SourceCount == 0 && PersistentDataCount == 1)
            {
                GH_Integer firstItem = PersistentData.get_FirstItem(true);
                if (firstItem != null) num = firstItem.Value;
            }

            if (sender is ToolStripMenuItem { Tag: NamedValue } item)
            {
                var namedValue = (NamedValue)item.Tag;
                RecordUndoEvent("Set: " + namedValue.Name);
                // Clicking the value that is already stored works as a toggle: the data is cleared
                // and nothing is appended. For example, with 3 stored, clicking the item for 3
                // empties the parameter, while clicking 5 replaces 3 with 5.
                PersistentData.Clear();
                if (namedValue.Value != num)
                {
                    PersistentData.Append(new GH_Integer(namedValue.Value));
                }
                ExpireSolution(recompute: true);
            }
        }

        protected override GH_Integer PreferredCast(object data)
        {
            // When EnumHelpers yields null, the integer becomes -1; the result is an EnumGoo, so
            // it prints as a TEnum value.
            var obEnumValue = EnumHelpers.ObjectToEnumValue<TEnum>(data);
            return new EnumGoo<TEnum>(obEnumValue == null ? -1 : Convert.ToInt32(obEnumValue));
        }

        public void AddNamedValue(string name, int value)
        {
            if (m_namedValues == null)
                m_namedValues = new List<NamedValue>();

            // Walking backwards lets RemoveAt run inside the loop; an earlier entry with the same
            // name, ignoring case, is dropped so the newest integer wins.
            for (int i = m_namedValues.Count - 1; i >= 0; i--)
                if (m_namedValues[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    m_namedValues.RemoveAt(i);

            m_namedValues.Add(new NamedValue(name, value));
            // The base list is updated too, because HasNamedValues, which decides whether the
            // custom menu is built, reads the base state.
            base.AddNamedValue(name, value);
        }

        /// <summary>
        /// Clear all named values.
        /// </summary>
        public new void ClearNamedValues()
        {
            // Declared with new, so m_namedValues is reset along with the base list only when the
            // call goes through an EnumParam reference.
            m_namedValues = null;
            base.ClearNamedValues();
        }

        public override Guid ComponentGuid => new Guid("14d4594f-83f7-4896-8451-80a7ee47c656");

        /// <summary>
        /// Boxed into each menu item's Tag, so the click handler gets the name and the integer in
        /// one object.
        /// </summary>
        private struct NamedValue
        {
            public string Name;
            public int Value;

            public NamedValue(string name, int value)
            {
                Name = name;
                Value = value;
            }
        }
    }
}
