/*
 * Parameter for Tekla control planes: a TeklaControlObjectParam built from
 * ParamInfos.ControlPlaneParam with ControlPlane as the single type passed to the base, shown with
 * the plane icon.
 */
using System;
using System.Drawing;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlPlaneParam : TeklaControlObjectParam
    {
        public TeklaControlPlaneParam()
            : base(ParamInfos.ControlPlaneParam, new Type[] { typeof(TeklaModel.ControlPlane) })
        {
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlPlane;
            }
        }
    }
}
