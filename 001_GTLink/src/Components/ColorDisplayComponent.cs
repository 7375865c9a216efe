/*
 * Colours Tekla model objects with temporary visualisation states. Each solve iteration adds one
 * batch to _objectsToColor: the valid objects of that iteration and their colour. DrawInTekla
 * applies every batch and then empties the list. The states are wiped before each new solution and
 * when the component is removed, so only the latest solution's colours stay visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Color = System.Drawing.Color;
using GeometryColor = Tekla.Structures.Model.UI.Color;

namespace GTLink.Components
{
    /// <summary>
    /// Shows Tekla model objects in a colour (a temporary visualisation state in the Tekla views).
    /// </summary>
    public class ColorDisplayComponent : DisplayBaseComponent
    {
        /// <summary>
        /// Batches waiting to be drawn: the objects of one iteration and the colour they share.
        /// </summary>
        private readonly List<Tuple<List<ModelObject>, GeometryColor>> _objectsToColor = new List<Tuple<List<ModelObject>, GeometryColor>>();
        /// <summary>
        /// True once any temporary state has been set, so that ClearColors calls
        /// ClearAllTemporaryStates only when there is something to clear.
        /// </summary>
        private bool _colored;

        public ColorDisplayComponent() : base(ParamInfos.ColorDisplayComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.TeklaModelObject, GH_ParamAccess.list));
            pManager.AddColourParameter(ParamInfos.DisplayColor.Name, ParamInfos.DisplayColor.NickName, ParamInfos.DisplayColor.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            ClearColors();
            base.RemovedFromDocument(document);
        }

        protected override void BeforeSolveInstance()
        {
            // Wipes the colours of the previous solution before the iterations queue new ones.
            ClearColors();
            base.BeforeSolveInstance();
        }

        private void ClearColors()
        {
            if (_colored)
                ModelObjectVisualization.ClearAllTemporaryStates();
            _colored = false;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var objects = new List<GH_Goo<ModelObject>>();
            if (!DA.GetDataList(ParamInfos.TeklaModelObject.Name, objects))
                return;

            GH_Colour colorArg = null;
            // Without a colour input the objects are shown in fuchsia.
            Color color = DA.GetData(ParamInfos.DisplayColor.Name, ref colorArg) ? colorArg.Value : Color.Fuchsia;
            // Tekla takes channels from 0 to 1, so each 0–255 byte is divided by 255. For example,
            // R = 255 gives 1.0 and R = 128 gives about 0.502; alpha is carried over the same way.
            var teklaColor = new GeometryColor(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);

            // Null items and items without a value are dropped, so the batch can be shorter than
            // the input list.
            _objectsToColor.Add(Tuple.Create(objects.Where(o => o?.Value != null).Select(o => o.Value).ToList(), teklaColor));
        }

        protected override void DrawInTekla(CancellationToken cancellationToken)
        {
            foreach (var objects in _objectsToColor)
            {
                // On cancel the remaining batches are skipped, but the list is still cleared
                // below, so they are dropped rather than kept for the next draw.
                if (cancellationToken.IsCancellationRequested) break;
                ModelObjectVisualization.SetTemporaryState(objects.Item1, objects.Item2);
                _colored = true;
            }
            _objectsToColor.Clear();
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Properties.Resources.ColorDisplayGray;
    }
}
