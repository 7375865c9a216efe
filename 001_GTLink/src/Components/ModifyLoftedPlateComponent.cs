/*
 * Grasshopper component that edits existing lofted plates using the lofted-plate base component's
 * inputs. It puts a tree input that accepts only LoftedPlate objects in front of the base inputs
 * and a lofted plate output in front of the base outputs. The constructor turns off baking and
 * hides the delete-if-input-is-empty option.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ModifyLoftedPlateComponent : CreateLoftedPlateBaseComponent
    {
        public ModifyLoftedPlateComponent() : base(ParamInfos.ModifyLoftedPlateComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Tree access keeps the Grasshopper branch structure of the incoming plates, unlike
            // the list access the bolt edit component uses.
            RegisterModelObjectInputParam(
                pManager,
                ParamInfos.TeklaLoftedPlate,
                GH_ParamAccess.tree,
                typeof(LoftedPlate)
                );

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Added before the base outputs, so the edited plates appear in the first output slot.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaLoftedPlate);
            
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.ModifyLoftedPlate; }
        }
    }
}
