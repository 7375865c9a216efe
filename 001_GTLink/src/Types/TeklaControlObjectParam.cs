/*
 * Common base for the control-object parameters: it forwards a description and any number of
 * model-object types to TeklaModelObjectParam, places its subclasses in Grasshopper's tertiary
 * exposure group, and supplies a fallback icon that each subclass here replaces.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaControlObjectParam : TeklaModelObjectParam
    {
        public TeklaControlObjectParam(GH_InstanceDescription tag, params Type[] types)
            : base(tag, types)
        {
        }
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamControlObject;
            }
        }
    }
}
