/*
 * Extends the single-rebar creation component with an input for existing SingleRebar objects,
 * placed ahead of the inherited inputs. It also disables baking and the delete-if-input-empty
 * option.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifySingleRebarComponent : CreateSingleRebarComponent
    {
        public ModifySingleRebarComponent()
          : base(ParamInfos.ModifySingleRebarComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access, so each solve receives a flat list of bars rather than a data tree;
            // registered first so it precedes the base inputs.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaSingleRebar, GH_ParamAccess.list, typeof(SingleRebar));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.ModifySingleBar;
    }
}
