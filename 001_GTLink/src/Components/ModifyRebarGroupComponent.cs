/*
 * Builds on the rebar group creation component by adding a leading input for existing rebar
 * groups, then registering the inherited inputs. Baking and the delete-if-input-empty option are
 * disabled.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifyRebarGroupComponent : CreateRebarGroupComponent
    {
        public ModifyRebarGroupComponent()
          : base(ParamInfos.ModifyRebarGroupComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Unlike the plate and item inputs this one uses list access, and it accepts any of
            // three group types: RebarGroup, CurvedRebarGroup and CircleRebarGroup.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaRebarGroup, GH_ParamAccess.list, typeof(RebarGroup), typeof(CurvedRebarGroup), typeof(CircleRebarGroup));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.ModifyReinforcement;
    }
}
