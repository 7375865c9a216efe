/*
 * Defines two Grasshopper column components, one steel and one concrete. Both create Tekla beams
 * of type COLUMN through the shared beam base. They differ only in component description, default
 * attributes and icon. Each registers the column output ahead of the base outputs and leaves the
 * base inputs unchanged.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class CreateSteelColumnComponent : CreateBeamBaseComponent
    {
        /// <summary>
        /// Pairs the steel column defaults with the COLUMN type, so the base creates columns rather
        /// than beams.
        /// </summary>
        public CreateSteelColumnComponent() :
            base(ParamInfos.CreateSteelColumnComponent, DefaultAttributes.SteelColumn,
                Beam.BeamTypeEnum.COLUMN)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The column output goes first, before whatever the base registers.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaColumn);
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
            get { return Resources.SteelColumn; }
        }
        #endregion
    }


    /// <summary>
    /// Matches the steel column component except for its description, concrete defaults and icon;
    /// both use the same column output info.
    /// </summary>
    public class CreateConcreteColumnComponent : CreateBeamBaseComponent
    {
        public CreateConcreteColumnComponent() :
            base(ParamInfos.CreateConcreteColumnComponent, DefaultAttributes.ConcreteColumn,
                Beam.BeamTypeEnum.COLUMN)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaColumn);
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
            get { return Resources.ConcreteColumn; }
        }
        #endregion
    }
}
