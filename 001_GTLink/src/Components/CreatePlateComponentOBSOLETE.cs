/*
 * Defines a hidden, legacy Grasshopper component that creates Tekla plates and reuses the shared
 * plate-creation logic of CreatePlateBaseComponent. It adds only a Tekla plate output ahead of the
 * base outputs and hides the orient-plate input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CreatePlateComponentOBSOLETE : CreatePlateBaseComponent
    {
        /// <summary>
        /// The orient-plate input is switched off for this legacy variant.
        /// </summary>
        public override bool ShowOrientPlateInput => false;

        public CreatePlateComponentOBSOLETE() : base(ParamInfos.CreatePlateComponent, DefaultAttributes.Plate)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered before the base outputs, so the plate output comes first in the output
            // list.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPlate);
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.SteelPlate;
    }
}
