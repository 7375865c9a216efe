/*
 * Concrete lofted plate creation component that uses plate default attributes. It adds a lofted
 * plate model object output ahead of the base outputs and sets its exposure and icon.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using GTLink.Properties;
using System.Drawing;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace GTLink.Components
{
    public class CreateLoftedPlateComponent : CreateLoftedPlateBaseComponent
    {
        public CreateLoftedPlateComponent() : base(ParamInfos.CreateLoftedPlateComponent, DefaultAttributes.Plate)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered before the base outputs, so the lofted plate output is listed first.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaLoftedPlate);
            base.RegisterOutputParams(pManager);
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => Resources.LoftedPlate;
    }
}
