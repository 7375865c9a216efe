// Stand-in for Grasshopper's Param_Curve: a parameter holding GH_Curve data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Curve : GH_PersistentParam<GH_Curve>
    {
        public Param_Curve() : base(new GH_InstanceDescription("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("5b15e5d4-bdd8-4851-a911-a3ef06593162");
    }
}
