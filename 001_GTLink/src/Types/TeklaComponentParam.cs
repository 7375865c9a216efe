/*
 * Grasshopper parameter for Tekla component objects, built on TeklaModelObjectParam with
 * ParamInfos.ComponentParam and BaseComponent as the single type passed to the base, shown with
 * the component icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaComponentParam : TeklaModelObjectParam
    {
        public TeklaComponentParam()
            : base(ParamInfos.ComponentParam, new Type[] { typeof(TeklaModel.BaseComponent) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamComponent;
            }
        }

    }
}
