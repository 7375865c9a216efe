/*
 * Grasshopper param for Tekla reinforcement: the base param receives ParamInfos.RebarParam and
 * accepts both Reinforcement and RebarSet objects, with its icon taken from the resources.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using GH_IO.Serialization;
using Tekla.Structures.Model.UI;
using System.Drawing;
using GTLink.Properties;

namespace GTLink.Types
{
    /// <summary>
    /// Provides a Grasshopper param for Tekla reinforcement.
    /// </summary>
    public class TeklaRebarParam : TeklaModelObjectParam
    {
        public TeklaRebarParam() : base(ParamInfos.RebarParam, new[] { typeof(Reinforcement), typeof(RebarSet) }) { }

        protected override Bitmap Icon
        {
            get { return Resources.ParamReinforcement; }
        }
    }
}
