using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using GTLink.Properties;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace GTLink.Components
{
    /// <summary>
    /// Component for creating Concrete Slabs in Tekla Structures.
    /// Inherits from CreatePlateBaseComponent which contains all common inputs/outputs.
    /// Provides any additional inputs or outputs specific to slabs.
    /// </summary>
    public class CreateSlabComponentOBSOLETE : CreatePlateBaseComponent
    {
        /// <summary>
        /// Returning false leaves the orient plate input out of what the plate base component
        /// registers.
        /// </summary>
        public override bool ShowOrientPlateInput
        {
            get => false;
        }

        public CreateSlabComponentOBSOLETE() : base(
            ParamInfos.CreateSlabComponent,
            DefaultAttributes.Slab
        )
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);

            #region Additional Inputs

            // no additional inputs

            #endregion
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The slab output is registered before the base outputs so it stays first in the
            // output list.
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaSlab);
            #region Additional outputs
            //no additional outputs currently
            #endregion

            base.RegisterOutputParams(pManager);
        }


        /// <summary>
        /// Obscure and hidden keep the component off the toolbar while saved definitions that use
        /// it can still load.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.ConcreteSlab; }

        }
    }
}
