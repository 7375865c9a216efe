/*
 * Grasshopper component that creates a concrete beam between two points. It reuses the two-point
 * beam base with concrete beam default attributes, primary exposure and its own icon.
 */
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;

namespace GTLink.Components
{
    public class CreateConcreteBeam2PtComponent : CreateBeam2PtBaseComponent
    {
        public CreateConcreteBeam2PtComponent() : base(ParamInfos.CreateConcreteBeam2PtComponent, DefaultAttributes.ConcreteBeam) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;
        protected override Bitmap Icon => Properties.Resources.ConcreteBeam2Pt;
    }
}
