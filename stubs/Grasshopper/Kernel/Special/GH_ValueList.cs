// Stand-in for Grasshopper's GH_ValueList: a parameter offering preset values; the selected ones are its data.
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList() : base(new GH_InstanceDescription("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input")) { }

        public override Guid ComponentGuid => new Guid("8e22406a-5420-4178-b2e2-b35b3855028d");

        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public List<GH_ValueListItem> SelectedItems => ListItems.Where(i => i.Selected).ToList();

        public override void CreateAttributes()
        {
            m_attributes = new GH_ValueListAttributes(this);
        }

        /// <summary>The values of the selected items; the first item when none is selected.</summary>
        internal override void CollectOwnData()
        {
            var selected = SelectedItems;
            foreach (var item in selected.Count > 0 ? selected : ListItems.Take(1))
                m_data.Append(item.Value, new GH_Path(0));
        }
    }
}
