/*
 * Generic-object parameter that carries a default source and recipient type for
 * DoubleClickParamHelper. By default the source is a standalone Param_GenericObject, which the
 * helper wires directly and aligns by its grip, and the recipient is GH_Panel; the param is hidden
 * from the toolbar.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace GTLink.Types
{
    public class Param_DoubleClickGeneric : Param_GenericObject, IDoubleClickParam
    {
        public Param_DoubleClickGeneric()
        {
        }

        /// <summary>
        /// Copies the description fields and access; both default types keep their initializer
        /// values.
        /// </summary>
        public Param_DoubleClickGeneric(IGH_InstanceDescription tag, GH_ParamAccess access)
        {
            Name = tag.Name;
            NickName = tag.NickName;
            Description = tag.Description;
            base.Access = access;
        }

        public Param_DoubleClickGeneric(IGH_InstanceDescription tag, GH_ParamAccess access, object @default) :
            this(
                tag, access)
        {
            SetPersistentData(@default);
        }

        public Param_DoubleClickGeneric(IGH_InstanceDescription tag, GH_ParamAccess access, Type defaultSource) :
            this(
                tag,
                access)
        {
            // Replaces the Param_GenericObject default; null turns off source insertion.
            DefaultSourceType = defaultSource;
        }

        public Param_DoubleClickGeneric(
            IGH_InstanceDescription tag,
            GH_ParamAccess access,
            object @default,
            Type defaultSource) :
            this(tag, access, @default)
        {
            DefaultSourceType = defaultSource;
        }

        /// <summary>
        /// Being a param rather than a component, this default is wired directly instead of through
        /// a first output.
        /// </summary>
        public Type DefaultSourceType { get; set; } = typeof(Param_GenericObject);

        public Type DefaultRecipientType { get; set; } = typeof(GH_Panel);

        /// <summary>
        /// Adds the insert-default menu item after the standard param items.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        public override Guid ComponentGuid => new Guid("eacd2c7e-a376-47e9-b7c7-6069f2b8c019");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
