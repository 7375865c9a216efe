/*
 * Parameter for Tekla control circles: a TeklaControlObjectParam built from
 * ParamInfos.ControlCircleParam with ControlCircle as the single type passed to the base, shown
 * with the circle icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlCircleParam : TeklaControlObjectParam
    {
        public TeklaControlCircleParam()
            : base(ParamInfos.ControlCircleParam, new Type[] { typeof(TeklaModel.ControlCircle) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlCircle;
            }
        }
    }
}
