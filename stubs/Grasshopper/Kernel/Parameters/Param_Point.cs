// Stand-in for Grasshopper's Param_Point: a parameter holding GH_Point data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base(new GH_InstanceDescription("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("958c103d-aaab-4050-bc0b-e94804a47161");
    }
}
