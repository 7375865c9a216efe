// Stand-in for Grasshopper's Param_Brep: a parameter holding GH_Brep data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Brep : GH_PersistentParam<GH_Brep>
    {
        public Param_Brep() : base(new GH_InstanceDescription("Brep", "Brep", "Contains a collection of Breps (Boundary REPresentations)", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("c2634d63-f608-4c63-bd74-e5f8c4529fa7");
    }
}
