/*
 * Parameter for Tekla control polycurves whose type array also lists ControlCircle, ControlArc and
 * ControlLine, so these simpler control shapes are passed to the base alongside polycurves; it is
 * shown with the polycurve icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlPolycurveParam : TeklaControlObjectParam
    {
        public TeklaControlPolycurveParam()
            : base(ParamInfos.ControlPolycurveParam, new Type[] { typeof(TeklaModel.ControlPolycurve), typeof(TeklaModel.ControlCircle), typeof(TeklaModel.ControlArc), typeof(TeklaModel.ControlLine) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlPolycurve;
            }
        }
    }
}
