// Stand-in for Grasshopper's Param_Mesh: a parameter holding GH_Mesh data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base(new GH_InstanceDescription("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("b839cd35-b002-44d8-bcc6-0ff0a67dce9d");
    }
}
