// Stand-in for Grasshopper's Param_Number: a parameter holding GH_Number data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base(new GH_InstanceDescription("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("00369df5-7a1e-4c03-a236-90b83bf50d17");
    }
}
