/*
 * A concrete two-point beam component that supplies its description, the steel beam default
 * attributes and its icon to the shared two-point beam logic, and shows in the primary exposure
 * group.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using GTLink.Tools;
using GTLink.Properties;

namespace GTLink.Components
{
    public class CreateSteelBeam2PtComponent : CreateBeam2PtBaseComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;
        public CreateSteelBeam2PtComponent() : base(ParamInfos.CreateSteelBeam2PtComponent, DefaultAttributes.SteelBeam)
        {
        }

        protected override Bitmap Icon => Resources.SteelBeam2Pt;
    }
}
