/*
 * Parameter for Tekla control points: a TeklaControlObjectParam built from
 * ParamInfos.ControlPointParam with ControlPoint as the single type passed to the base, shown with
 * the point icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlPointParam : TeklaControlObjectParam
    {
        public TeklaControlPointParam()
            : base(ParamInfos.ControlPointParam, new Type[] { typeof(TeklaModel.ControlPoint) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlPoint;
            }
        }
    }
}
