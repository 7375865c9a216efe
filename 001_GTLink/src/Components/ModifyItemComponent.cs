/*
 * Adds an input for existing Tekla Brep model objects, read as a data tree, to the item creation
 * base component. It places this input ahead of the inherited inputs and switches off baking and
 * the delete-if-input-empty option.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifyItemComponent : CreateItemBaseComponent
    {
        public ModifyItemComponent()
          : base(ParamInfos.ModifyItemComponent, null)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaItem, GH_ParamAccess.tree, typeof(Brep));
            base.RegisterInputParams(pManager);
        }

        /// <summary>
        /// Adds no outputs of its own, so the output list is exactly the base component's.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.ModifyItem;
    }
}
