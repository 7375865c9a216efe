/*
 * Builds a Grasshopper component for pad footings by handing the shared beam-creation base its
 * pad-footing parameter info, default attributes and the PAD_FOOTING beam type. It adds no inputs
 * of its own. Its output registration puts a pad-footing model-object output ahead of the base
 * outputs, so that output comes first in the output list.
 */
using GTLink.Tools;
using GTLink.Types;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System.Drawing;
using GH_IO.Serialization;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Datatype;

namespace GTLink.Components
{
    /// <summary>
    /// Pad footing component
    /// </summary>
    public class CreatePadFootingComponent : CreateBeamBaseComponent
    {
        public CreatePadFootingComponent()
            : base(ParamInfos.CreatePadFootingComponent, DefaultAttributes.PadFooting, Beam.BeamTypeEnum.PAD_FOOTING)
        {
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Registered before the base outputs so the created footing takes the first output
            // slot.
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaPadFooting);

            base.RegisterOutputParams(pManager);
        }


        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => GTLink.Properties.Resources.FootingPadGround;
    }
}
