/*
 * Number parameter that carries a default source and recipient type for DoubleClickParamHelper and
 * is hidden from the toolbar. Without a constructor argument there is no default source.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace GTLink.Types
{
    public class Param_DoubleClickNumber : Param_Number, IDoubleClickParam
    {
        public Param_DoubleClickNumber()
        {
        }

        /// <summary>
        /// Assigns both types outright, so a null defaultRecipient replaces the GH_Panel default
        /// and turns off recipient insertion.
        /// </summary>
        public Param_DoubleClickNumber(IGH_InstanceDescription tag, GH_ParamAccess access, Type defaultSource,
            Type defaultRecipient = null)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            base.Access = access;
            DefaultSourceType = defaultSource;
            DefaultRecipientType = defaultRecipient;
        }

        public Param_DoubleClickNumber(IGH_InstanceDescription tag, GH_ParamAccess access, string @default,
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

        public override Guid ComponentGuid => new Guid("42d45114-7369-44ba-ab6a-5eb49204f16c");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
