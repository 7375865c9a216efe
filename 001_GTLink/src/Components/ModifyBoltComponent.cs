/*
 * Grasshopper component that edits existing bolt groups instead of creating new ones. It reuses
 * the bolt creation component's inputs and outputs and puts a list input that accepts only
 * BoltGroup objects in front of them. The constructor turns off baking and hides the
 * delete-if-input-is-empty option.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class ModifyBoltComponent : CreateBoltComponent
    {
        public ModifyBoltComponent() : base(ParamInfos.ModifyBoltComponent)
        {
            BakingEnabled = false;
            DeleteIfInputIsEmptyVisible = false;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered before the base call, so the bolt list is the first input, ahead of every
            // creation input.
            RegisterModelObjectInputParam(
                pManager,
                ParamInfos.TeklaBolt,
                GH_ParamAccess.list,
                typeof(BoltGroup));

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.ModifyBolt; }
        }
    }
}
