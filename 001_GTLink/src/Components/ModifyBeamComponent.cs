/*
 * Reuses the beam creation component to edit existing beams: baking is turned off and the
 * delete-if-input-is-empty option is hidden. A required beam input, accepting Beam and PolyBeam
 * objects as a tree, is registered before the inherited inputs. A matching beam output is
 * registered before the inherited outputs, so both sit first on the component.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Beam;

namespace GTLink.Components
{
    public class ModifyBeamComponent : CreateBeamBaseComponent
    {
        public ModifyBeamComponent() : base(ParamInfos.ModifyBeamComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Required param
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaBeam, GH_ParamAccess.tree, new System.Type[] { typeof(Tekla.Structures.Model.Beam), typeof(PolyBeam) });

            // Include the other non-Model Objects
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBeam);

            // Include the other non-Model Objects
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ModifyBeam;
    }
}
