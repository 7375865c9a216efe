/*
 * Reuses the plate creation base component and adds two parameters of its own. An input for
 * existing Tekla ContourPlate objects (data tree access) goes before the inherited inputs, and a
 * plate output goes before the inherited outputs. Baking and the delete-if-input-empty option are
 * disabled.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifyPlateComponent : CreatePlateBaseComponent
    {
        public ModifyPlateComponent()
          : base(ParamInfos.ModifyPlateComponent, null)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaPlate, GH_ParamAccess.tree, typeof(ContourPlate));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered before the base outputs, so the plate output sits first in the output
            // list.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPlate);
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.ModifyPlate;
    }
}
