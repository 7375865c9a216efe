/*
 * Parameter for Tekla control arcs, a TeklaControlObjectParam whose type array passed to the base
 * lists both ControlArc and ControlCircle, so circles are covered too; it shows the arc icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlArcParam : TeklaControlObjectParam
    {
        public TeklaControlArcParam()
            : base(ParamInfos.ControlArcParam, new Type[] { typeof(TeklaModel.ControlArc), typeof(TeklaModel.ControlCircle) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlArc;
            }
        }
    }
}
