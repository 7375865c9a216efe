// Stand-in for Grasshopper's GH_Panel: a parameter that shows the data flowing into it (nothing is drawn here).
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_Panel : GH_Param<IGH_Goo>
    {
        public GH_Panel() : base(new GH_InstanceDescription("Panel", "Panel", "A panel for custom notes and text values", "Params", "Input")) { }

        public override Guid ComponentGuid => new Guid("59e0b89a-e487-49f8-bab8-b5bab16be14c");
    }
}
