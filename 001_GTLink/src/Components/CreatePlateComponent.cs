/*
 * A plate-creation component whose behaviour comes from CreatePlateBaseComponent. It passes the
 * plate parameter descriptions and default plate attributes to the base, turns on the orient-plate
 * input and adds a plate output.
 */
using Grasshopper.Kernel.Attributes;
using GTLink.Tools;
using System.Drawing;

namespace GTLink.Components
{
    public class CreatePlateComponent : CreatePlateBaseComponent
    {
        public override bool ShowOrientPlateInput => true;

        public CreatePlateComponent()
          : base(ParamInfos.CreatePlateComponent, DefaultAttributes.Plate)
        { }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // Registering the plate output before calling the base puts it ahead of every output
            // the base class adds.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPlate);
            base.RegisterOutputParams(pManager);
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.SteelPlate;
    }
}
