/*
 * Registers a hidden legacy component that takes any Tekla ModelObject. Its only addition to the
 * base outputs is the model object parameter. SolveInstance writes nothing of its own, so every
 * other output comes from DeconstructModelObjectBaseComponent.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetModelObjectComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public GetModelObjectComponentOBSOLETE() : base(ParamInfos.GetModelObjectComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // ModelObject is the broadest accepted type, so any Tekla model object can be
            // connected.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, new Type[] { typeof(ModelObject) });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaModelObject);
            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Properties.Resources.ParamModelObject;
    }
}
