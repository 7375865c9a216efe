// Stand-in for Grasshopper's Param_Colour: a parameter holding GH_Colour data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base(new GH_InstanceDescription("Colour", "Col", "Contains a collection of RGB colours", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("42a93f2b-a2a1-4369-a049-934db0ef18a1");
    }
}
