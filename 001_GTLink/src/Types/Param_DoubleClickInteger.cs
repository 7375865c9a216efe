/*
 * Integer parameter that carries a default source and recipient type for DoubleClickParamHelper;
 * it is hidden from the toolbar. No source is set unless a constructor supplies one.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace GTLink.Types
{
    public class Param_DoubleClickInteger : Param_Integer, IDoubleClickParam
    {
        public Param_DoubleClickInteger()
        {
        }

        /// <summary>
        /// Assigns both types outright, so leaving defaultRecipient at null replaces the GH_Panel
        /// default with null and turns off recipient insertion.
        /// </summary>
        public Param_DoubleClickInteger(IGH_InstanceDescription tag, GH_ParamAccess access, Type defaultSource,
            Type defaultRecipient = null)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            base.Access = access;
            DefaultSourceType = defaultSource;
            DefaultRecipientType = defaultRecipient;
        }

        /// <summary>
        /// Shorthand for item access with componentControl as the default source and no recipient.
        /// </summary>
        public Param_DoubleClickInteger(IGH_InstanceDescription tag, Type componentControl) : this(tag, GH_ParamAccess.item, componentControl) { }

        public Param_DoubleClickInteger(IGH_InstanceDescription tag, GH_ParamAccess access, string @default,
            Type defaultSource, Type defaultRecipient = null) : this(tag, access, defaultSource, defaultRecipient)
        {
            SetPersistentData(@default);
        }

        public Type DefaultSourceType { get; set; }

        /// <summary>
        /// Stays GH_Panel only when the parameterless constructor is used.
        /// </summary>
        public Type DefaultRecipientType { get; set; } = typeof(GH_Panel);

        /// <summary>
        /// Adds the insert-default menu item after the standard param items.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        public override Guid ComponentGuid => new Guid("f4766d2a-2f52-4eb4-a866-244ff76cae54");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
