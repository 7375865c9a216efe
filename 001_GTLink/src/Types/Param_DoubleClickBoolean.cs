/*
 * Boolean parameter that carries a default source and recipient type, so DoubleClickParamHelper
 * can insert and wire them on double-click or from the context menu. Unless a constructor replaces
 * it, the source is AutoValueListComponent and the recipient is GH_Panel; Exposure hides the param
 * from the toolbar.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Components;

namespace GTLink.Types
{
    public class Param_DoubleClickBoolean : Param_Boolean, IDoubleClickParam
    {
        /// <summary>
        /// Leaves both default types at their initializer values.
        /// </summary>
        public Param_DoubleClickBoolean()
        {
        }

        public Param_DoubleClickBoolean(IGH_InstanceDescription tag, GH_ParamAccess access = GH_ParamAccess.item)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            base.Access = access;
        }

        /// <summary>
        /// Shorthand for item access with a persistent default value.
        /// </summary>
        public Param_DoubleClickBoolean(IGH_InstanceDescription tag, bool defaultValue) : this(tag, GH_ParamAccess.item, defaultValue) { }

        public Param_DoubleClickBoolean(IGH_InstanceDescription tag, GH_ParamAccess access, bool @default) :
            this(
                tag, access)
        {
            SetPersistentData(@default);
        }

        public Param_DoubleClickBoolean(
            IGH_InstanceDescription tag,
            GH_ParamAccess access,
            Type defaultSource) :
            this(tag, access)
        {
            // Replaces the AutoValueListComponent default; passing null turns off source
            // insertion, since the helper ignores a null source type.
            DefaultSourceType = defaultSource;
        }

        public Param_DoubleClickBoolean(
            IGH_InstanceDescription tag,
            GH_ParamAccess access,
            bool @default,
            Type defaultSource) :
            this(tag, access, @default)
        {
            DefaultSourceType = defaultSource;
        }

        /// <summary>
        /// Initial default source when no constructor overrides it.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(AutoValueListComponent);

        public Type DefaultRecipientType { get; set; } = typeof(Grasshopper.Kernel.Special.GH_Panel);

        /// <summary>
        /// Adds the insert-default menu item after the standard param items.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        public override Guid ComponentGuid => new Guid("b6cef4bb-d729-42e2-b1d5-a37ac9e0f861");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
