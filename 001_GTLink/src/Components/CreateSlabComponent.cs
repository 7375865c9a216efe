/*
 * Defines the Grasshopper slab component, a plate built from boundary geometry with the slab
 * default attributes that also turns on the orient-plate input. On top of the plate base
 * behaviour, it adds the slab output, the exposure level and the icon.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using Point = System.Drawing.Point;
using RG = Rhino.Geometry;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CreateSlabComponent : CreatePlateBaseComponent
    {
        /// <summary>
        /// True adds the orient-plate toggle input and lets GetSolverInput read it.
        /// </summary>
        public override bool ShowOrientPlateInput => true;

        public CreateSlabComponent() : base(ParamInfos.CreateSlabComponent, DefaultAttributes.Slab)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaSlab);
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
            get { return Resources.ConcreteSlab; }
        }
        #endregion
    }
}
