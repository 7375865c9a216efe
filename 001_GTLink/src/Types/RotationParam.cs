using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GTLink.Types
{
    /// <summary>
    /// Parameter that serves as a rotation plates
    /// </summary>
    public class RotationParam : Param_Number
    {
        /// <summary>
        /// These item instances are shared by every menu this parameter opens. Each Tag is the
        /// number stored as persistent data when the item is clicked.
        /// </summary>
        private List<ToolStripMenuItem> _rotationParameterMenuItems = new List<ToolStripMenuItem>{
            new ToolStripMenuItem(){Name="FRONT", Checked = false, Tag = 270d, Text = "FRONT"},
            new ToolStripMenuItem(){Name="TOP", Checked = false, Tag = 0d, Text = "TOP"},
            new ToolStripMenuItem(){Name="BACK", Checked = false, Tag = 90d, Text = "BACK"},
            new ToolStripMenuItem(){Name="BELOW", Checked = false, Tag = 180d, Text = "BELOW"}};

        /// <summary>
        /// Initializes a new instance of the RotationParam class using the specified interface instance description.
        /// </summary>
        /// <param name="tag">Tag specifying Param description properties</param>
        public RotationParam(IGH_InstanceDescription tag)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
        }

        /// <summary>
        /// Initializes a new instance of the RotationParam class using the specified interface instance description and access mode.
        /// </summary>
        /// <param name="tag">Tag specifying Param description properties</param>
        /// <param name="access">Access mode. If unsure, use item access.</param>
        public RotationParam(IGH_InstanceDescription tag, GH_ParamAccess access) : this(tag) => Access = access;

        /// <summary>
        /// Initializes a new instance of the RotationParam class using the specified interface instance description and access mode.
        /// </summary>
        /// <param name="tag">Tag specifying Param description properties</param>
        /// <param name="access">Access mode. If unsure, use item access.</param>
        public RotationParam(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) : this(tag, access) => SetPersistentData(@default);

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);

            // The same item objects are re-added on every menu open. Detaching first keeps the
            // handler from being attached more than once.
            foreach (ToolStripMenuItem item in _rotationParameterMenuItems)
            {
                // First, remove the hander (just in case the orientation changed in another Tekla compoenent)
                item.Click -= RotationMenuItem_Clicked;
                // Add the handler again so we can listen to updated Tekla orienations
                item.Click += RotationMenuItem_Clicked;
                // Add the menu items
                menu.Items.Add(item);
                // First deselect all items
                item.Checked = false;
                // The check mark reflects only a single persistent value. With zero or several
                // values, no item is checked. Matching is exact double equality against the Tag
                // values.
                if (PersistentData.DataCount == 1)
                {
                    // Get the value from the persistent data
                    var valueFromPersistentData = PersistentData.First().Value;
                    //Check if the item index is the same as the coordinate system index
                    if (item.Tag != null && (double)item.Tag == valueFromPersistentData)
                    {
                        // If it does then we check the item
                        item.Checked = true;
                    }
                }

                // Items are disabled while wires feed the parameter, because a pick only changes
                // persistent data.
                if (SourceCount > 0)
                    item.Enabled = false;
                else
                    item.Enabled = true;
            }
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        private void RotationMenuItem_Clicked(object sender, EventArgs e)
        {
            // Tag values are doubles, so SetPersistentData stores a number.
            var menuItem = sender as ToolStripMenuItem;
            foreach (ToolStripMenuItem item in _rotationParameterMenuItems) item.Checked = false;
            menuItem.Checked = true;
            PersistentData.Clear();
            SetPersistentData(menuItem.Tag);
            // Recompute so that the new rotation value propagates downstream at once.
            ExpireSolution(recompute: true);
        }

        public override Guid ComponentGuid => new Guid("8b54207d-9879-4296-b849-9e31cda87ed4");
    }
}
