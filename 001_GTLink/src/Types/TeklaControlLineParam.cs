/*
 * Parameter for Tekla control lines: a TeklaControlObjectParam built from
 * ParamInfos.ControlLineParam with ControlLine as the single type passed to the base, shown with
 * the line icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlLineParam : TeklaControlObjectParam
    {
        public TeklaControlLineParam()
            : base(ParamInfos.ControlLineParam, new Type[] { typeof(TeklaModel.ControlLine) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlLine;
            }
        }

    }
}
