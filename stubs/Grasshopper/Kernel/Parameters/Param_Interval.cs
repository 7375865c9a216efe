// Stand-in for Grasshopper's Param_Interval: a parameter holding GH_Interval data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Interval : GH_PersistentParam<GH_Interval>
    {
        public Param_Interval() : base(new GH_InstanceDescription("Domain", "Dom", "Contains a collection of one-dimensional domains", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("287f1ef4-3314-4bb7-a4d2-b3e66d2b38fc");
    }
}
