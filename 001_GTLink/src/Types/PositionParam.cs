/*
 * Defines a hidden Grasshopper parameter that carries Tekla Position values and creates a
 * PositionGoo for each stored item. It names PositionComponent as its default source and
 * ExpandPositionComponent as its default recipient, and adds the helper's insert-default-source
 * item to its context menu.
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
    public class PositionParam : GH_Param<GH_Goo<Tekla.Structures.Model.Position>>, IDoubleClickParam
    {
        public Type DefaultSourceType { get; set; } = typeof(PositionComponent);
        public Type DefaultRecipientType { get; set; } = typeof(ExpandPositionComponent);

        /// <summary>
        /// The parameterless constructor takes its name and description from ParamInfos.Position.
        /// </summary>
        public PositionParam() : base(ParamInfos.Position) { }

        public PositionParam(IGH_InstanceDescription tag) : base(tag) { }

        public PositionParam(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<Tekla.Structures.Model.Position> InstantiateT()
        {
            return new PositionGoo();
        }

        public override Guid ComponentGuid
        {
            // This GUID is the fixed identity of the parameter type in saved definitions; changing
            // it breaks the loading of files that contain it.
            get { return new Guid("4be8ead2-02a7-45e6-900f-859ea43f6b49"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.IconPosition; }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
    }
}
