// Stand-in for Grasshopper's Param_Guid: a parameter holding GH_Guid data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Guid : GH_PersistentParam<GH_Guid>
    {
        public Param_Guid() : base(new GH_InstanceDescription("Guid", "ID", "Contains a collection of Globally Unique Identifiers", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("0dee7352-1944-4b78-93d5-746f6ebc27d1");
    }
}
