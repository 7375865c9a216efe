/*
 * Grasshopper param for Tekla plates: the base param gets ParamInfos.PlateParam and ContourPlate
 * as its only accepted type, and the icon comes from the resources.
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
    /// Provides a Grasshopper param for Tekla plates.
    /// </summary>
    public class TeklaPlateParam : TeklaModelObjectParam
    {
        public TeklaPlateParam() : base(ParamInfos.PlateParam, new[] { typeof(ContourPlate) }) { }

        protected override Bitmap Icon
        {
            get { return Resources.ParamPlate; }
        }
    }
}
