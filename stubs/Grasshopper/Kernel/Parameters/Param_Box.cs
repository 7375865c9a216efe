// Stand-in for Grasshopper's Param_Box: a parameter holding GH_Box data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Box : GH_PersistentParam<GH_Box>
    {
        public Param_Box() : base(new GH_InstanceDescription("Box", "Box", "Contains a collection of boxes", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("f01c861c-47e7-4a5f-9eba-214c3b4e11a8");
    }
}
