/*
 * Reads Tekla components and outputs, for each one, a component string and a component description
 * as two parallel text lists. Registration places the component output first, then the two text
 * outputs, then whatever DeconstructModelObjectBaseComponent adds.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetComponentComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public GetComponentComponentOBSOLETE() : base(ParamInfos.GetComponentComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only BaseComponent objects are requested, because SolveInstance casts every object
            // to that type.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaComponent, new Type[] { typeof(BaseComponent) });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);
            pManager.AddTextParameter(ParamInfos.ComponentItem.Name,
                ParamInfos.ComponentItem.NickName,
                ParamInfos.ComponentItem.Description,
                GH_ParamAccess.list);

            pManager.AddTextParameter(ParamInfos.ComponentDescritpion.Name,
                ParamInfos.ComponentDescritpion.NickName,
                ParamInfos.ComponentDescritpion.Description,
                GH_ParamAccess.list);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            // Cast is applied lazily, so the cast happens element by element as the lists below
            // are enumerated. A non-BaseComponent object fails at that point with an
            // InvalidCastException.
            var components = objects.Cast<BaseComponent>();

            // Both projections walk the same sequence in the same order. Entry i of each output
            // therefore belongs to input object i.
            var componentStrings = components.Select(c => c.GetComponentString());
            var componentDescriptions = components.Select(c => c.GetComponentDescription());

            DA.SetDataList(ParamInfos.ComponentItem.Name, componentStrings);
            DA.SetDataList(ParamInfos.ComponentDescritpion.Name, componentDescriptions);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.ParamComponent;
    }
}
