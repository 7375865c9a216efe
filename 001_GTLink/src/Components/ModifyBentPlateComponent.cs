/*
 * Extends the bent-plate creation component with an extra input for existing Tekla BentPlate
 * objects, read as a data tree. It places this input ahead of the inherited inputs and turns off
 * baking and the delete-if-input-empty option.
 */
using Grasshopper.Kernel;
using System.Drawing;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifyBentPlateComponent : CreateBentPlateComponent
    {
        public ModifyBentPlateComponent()
          : base(ParamInfos.ModifyBentPlateComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered before the base call so this input comes first, ahead of the inherited
            // creation inputs.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaBentPlate, GH_ParamAccess.tree, typeof(BentPlate));
            base.RegisterInputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.ModifyBentPlate;
    }
}
