/*
 * Defines a Grasshopper parameter that carries Tekla ComponentInput values wrapped in
 * ComponentInputGoo and is hidden from the toolbar. It names ComponentInputComponent as its
 * default source type, leaves the default recipient type unset, and adds the helper's
 * insert-default-source item to its context menu.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Model.UI;
using Tekla.Structures;
using Grasshopper.GUI;
using System.Windows.Forms;
using Grasshopper.GUI.Gradient;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Types
{
    public class ComponentInputParam : GH_Param<GH_Goo<Tekla.Structures.Model.ComponentInput>>, IDoubleClickParam
    {
        /// <summary>
        /// Has no initializer, so this stays null unless it is set from outside.
        /// </summary>
        public Type DefaultRecipientType { get; set; }

        public Type DefaultSourceType { get; set; } = typeof(ComponentInputComponent);

        /// <summary>
        /// The parameterless constructor takes its name and description from
        /// ParamInfos.PluginInput.
        /// </summary>
        public ComponentInputParam() : base(ParamInfos.PluginInput) { }

        public ComponentInputParam(IGH_InstanceDescription tag) : base(tag) { }

        public ComponentInputParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<Tekla.Structures.Model.ComponentInput> InstantiateT()
        {
            return new ComponentInputGoo();
        }

        public override Guid ComponentGuid
        {
            // Grasshopper identifies this parameter type in saved files by this GUID, so changing
            // it stops existing definitions from loading it.
            get { return new Guid("b4725120-b62a-4188-b6e7-ecd0ed361cd5"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.IconComponentInput; }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
    }
}
