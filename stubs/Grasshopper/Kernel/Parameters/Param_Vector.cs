// Stand-in for Grasshopper's Param_Vector: a parameter holding GH_Vector data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base(new GH_InstanceDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("ef4c07df-8088-4cd7-92d4-188ce48caefd");
    }
}
