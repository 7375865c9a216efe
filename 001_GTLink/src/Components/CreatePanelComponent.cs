/*
 * Defines a Grasshopper component that creates Tekla parts of beam type PANEL with the panel
 * default attributes. It relies on the shared beam base for inputs and solving, and adds its own
 * panel output, exposure level and icon.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using Tekla.Structures.Model;
using ModelObject = Tekla.Structures.Model.ModelObject;

namespace GTLink.Components
{
    public class CreatePanelComponent : CreateBeamBaseComponent
    {
        public CreatePanelComponent() : base(ParamInfos.CreatePanelComponent, DefaultAttributes.Panel,
            Beam.BeamTypeEnum.PANEL)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Added before the base outputs so the panel output comes first.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPanel);
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }


        #region Icon
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.ConcretePanel; }
        }
        #endregion
    }
}
