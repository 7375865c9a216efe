// Stand-in for Grasshopper's Param_Plane: a parameter holding GH_Plane data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Plane : GH_PersistentParam<GH_Plane>
    {
        public Param_Plane() : base(new GH_InstanceDescription("Plane", "Pln", "Contains a collection of three-dimensional axis-systems", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("366e2527-887a-486d-a42c-2745d56d1929");
    }
}
