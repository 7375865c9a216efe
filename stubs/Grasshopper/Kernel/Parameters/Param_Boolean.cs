// Stand-in for Grasshopper's Param_Boolean: a parameter holding GH_Boolean data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("0b247d51-5986-48ce-9d1a-013b960dfedf");
    }
}
