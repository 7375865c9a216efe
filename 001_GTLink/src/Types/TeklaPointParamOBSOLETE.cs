/*
 * Persistent Grasshopper parameter that stores Tekla points picked in Tekla, each wrapped as
 * TeklaPointGooOBSOLETE. Its single and plural prompts call PickerHelper in one-point or
 * many-point pick mode and turn the picked points into goo items. Its exposure is hidden, so it is
 * kept out of the component toolbar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Tekla.Structures.Model.UI;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Types
{
    /// <summary>
    /// Old point parameter: holds Tekla points picked in Tekla (no control points are created).
    /// </summary>
    public class TeklaPointParamOBSOLETE : GH_PersistentParam<GH_Goo<Point>>
    {
        /// <summary>
        /// The base constructor used here takes only the description, so Access is set afterwards.
        /// </summary>
        public TeklaPointParamOBSOLETE(GH_InstanceDescription tag, GH_ParamAccess access) : base(tag)
        {
            Access = access;
        }

        protected override GH_Goo<Point> InstantiateT() => new TeklaPointGooOBSOLETE();

        protected override GH_GetterResult Prompt_Singular(ref GH_Goo<Point> value)
        {
            var points = PickerHelper.GetPointsFromTekla(this, Picker.PickPointEnum.PICK_ONE_POINT);
            // A null or empty pick result counts as a cancel. Otherwise only the first picked
            // point is kept.
            if (points == null || !points.Any())
                return GH_GetterResult.cancel;
            value = new TeklaPointGooOBSOLETE(points.First());
            return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Goo<Point>> values)
        {
            var points = PickerHelper.GetPointsFromTekla(this, Picker.PickPointEnum.PICK_N_POINTS);
            if (points == null || !points.Any())
                return GH_GetterResult.cancel;
            // Each picked point becomes one item, in the order PickerHelper returns them.
            values = points.Select(p => (GH_Goo<Point>)new TeklaPointGooOBSOLETE(p)).ToList();
            return GH_GetterResult.success;
        }

        public override Guid ComponentGuid => new Guid("2c2d76e9-1feb-4ab2-ac24-dec19f4f932b");

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ParamPoint;
    }
}
