/*
 * Reads Tekla components and outputs, for each one, its catalog item string and its description,
 * as two parallel lists in input order. It is hidden from the toolbar.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Properties;
using GTLink.Tools;
using Matrix = Tekla.Structures.Geometry3d.Matrix;
using Point = Tekla.Structures.Geometry3d.Point;
using Tekla.Structures.ModelInternal;
using GTLink.Types;
using Tekla.Structures;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Model;
using Microsoft.Win32;
using Rhino.Geometry;

namespace GTLink.Components
{
    public class DeconstructComponentComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public DeconstructComponentComponentOBSOLETE()
            : base(ParamInfos.DeconstructComponentComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is restricted to BaseComponent objects, and the Cast in SolveInstance
            // relies on this.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaComponent, typeof(BaseComponent));

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The two text outputs are registered before the base class's outputs, so they come
            // first.
            pManager.AddTextParameter(ParamInfos.ComponentItem.Name, ParamInfos.ComponentItem.NickName, ParamInfos.ComponentItem.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.ComponentDescritpion.Name, ParamInfos.ComponentDescritpion.NickName, ParamInfos.ComponentDescritpion.Description, GH_ParamAccess.list);
            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<Tekla.Structures.Model.ModelObject> objects)
        {
            var runCount = DA.Iteration;
            // Cast throws if any object is not a BaseComponent.
            var components = objects.Cast<BaseComponent>().ToList();
            // The two Select calls are lazy; they run when SetDataList enumerates them.
            var componentItems = components.Select(c => ComponentHelper.GetComponentString(c));
            var componentDescriptions = components.Select(c => ComponentHelper.GetComponentDescription(c));

            DA.SetDataList(ParamInfos.ComponentItem.Name, componentItems);
            DA.SetDataList(ParamInfos.ComponentDescritpion.Name, componentDescriptions);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Resources.DeconstructComponent;
    }
}
