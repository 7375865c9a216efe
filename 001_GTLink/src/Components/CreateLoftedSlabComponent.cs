/*
 * Grasshopper component that creates lofted slabs through the shared lofted-plate base component,
 * supplying its own parameter info and the slab default attributes. It keeps the base inputs
 * unchanged and only adds a lofted slab model-object output.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CreateLoftedSlabComponent : CreateLoftedPlateBaseComponent
    {
        public CreateLoftedSlabComponent()
            : base(ParamInfos.CreateLoftedSlabComponent, DefaultAttributes.Slab)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registered before the base outputs, so the slab output takes the first output slot.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaLoftedSlab);

            base.RegisterOutputParams(pManager);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.LoftedSlab; }
        }
    }
}
