/*
 * A number parameter whose context menu offers four presets, FRONT, TOP, BACK and BELOW, with the
 * values 0, 90, 180 and 270. Choosing one replaces the stored persistent value and re-runs the
 * solution. The entries are ticked to match a single stored value and greyed out while a wire
 * feeds the param.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Properties;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GTLink.Types
{
    public class RotationBoltParam : Param_Number, IDoubleClickParam
    {
        public Type DefaultRecipientType
        {
            get;
            set;
        }

        public Type DefaultSourceType { get; set; } = typeof(CalculateRotationComponent);
        
        /// <summary>
        /// Created once per param and reused each time the menu is built; each Tag holds the number
        /// written to persistent data when the item is picked.
        /// </summary>
        private readonly List<ToolStripMenuItem> _rotationParameterMenuItems = new List<ToolStripMenuItem>
        {
            new ToolStripMenuItem { Name = "FRONT", Checked = false, Tag = 0.0, Text = "FRONT" },
            new ToolStripMenuItem { Name = "TOP", Checked = false, Tag = 90.0, Text = "TOP" },
            new ToolStripMenuItem { Name = "BACK", Checked = false, Tag = 180.0, Text = "BACK" },
            new ToolStripMenuItem { Name = "BELOW", Checked = false, Tag = 270.0, Text = "BELOW" }
        };
        
        /// <summary>
        /// The other constructors chain to this one, so every instance takes its name, nickname and
        /// description from the tag.
        /// </summary>
        public RotationBoltParam(IGH_InstanceDescription tag) : base()
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
        }

        public RotationBoltParam(IGH_InstanceDescription tag, GH_ParamAccess access) : this(tag)
        {
            Access = access;
        }

        public RotationBoltParam(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) : this(tag, access)
        {
            SetPersistentData(@default);
        }
        
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            
            foreach (var item in _rotationParameterMenuItems)
            {
                // The same items come back on every menu build, so the handler is removed before
                // it is added again; without that each opening would stack another handler and one
                // click would run it several times.
                item.Click -= RotationMenuItem_Clicked;
                item.Click += RotationMenuItem_Clicked;
                menu.Items.Add(item);
                item.Checked = false;

                // A tick appears only when exactly one value is stored and it equals the Tag
                // exactly. For example, a stored 90 ticks TOP, while 90.5 or two stored values
                // tick nothing.
                if (PersistentData.DataCount == 1)
                {
                    var currentValue = PersistentData.First().Value;
                    if (item.Tag != null && (double)item.Tag == currentValue)
                    { 
                        item.Checked = true; 
                    }
                }

                if (SourceCount > 0)
                {
                    item.Enabled = false;  // Disable menu items if there is a source attached
                }
                else
                {
                    item.Enabled = true;
                }
            }

            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }
        
        /// <summary>
        /// Unticks all presets and ticks the clicked one. It then replaces the stored data with
        /// that item's Tag value and expires the solution with recompute, so downstream components
        /// update.
        /// </summary>
        private void RotationMenuItem_Clicked(object sender, EventArgs e)
        {
            var clickedMenuItem = sender as ToolStripMenuItem;

            foreach (var item in _rotationParameterMenuItems)
            {
                item.Checked = false;
            }
            
            clickedMenuItem.Checked = true;
            PersistentData.Clear();
            SetPersistentData(clickedMenuItem.Tag);
            ExpireSolution(true);
        }
        
        public override Guid ComponentGuid => new Guid("8b54207d-9879-4296-b849-9e31cda87ed4");
    }
}
