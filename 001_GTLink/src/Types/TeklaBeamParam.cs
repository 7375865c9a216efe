using System.Drawing;
using GTLink.Properties;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// Provides a Grasshopper param for Tekla beams.
    /// </summary>
    public class TeklaBeamParam : TeklaModelObjectParam
    {
        /// <summary>
        /// Both Beam and PolyBeam are listed as accepted model object types.
        /// </summary>
        public TeklaBeamParam() : base(ParamInfos.BeamParam, new[] { typeof(Beam), typeof(PolyBeam) }) { }

        protected override Bitmap Icon
        {
            get { return Resources.ParamBeam; }
        }
    }
}
