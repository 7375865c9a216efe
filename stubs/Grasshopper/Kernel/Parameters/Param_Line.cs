// Stand-in for Grasshopper's Param_Line: a parameter holding GH_Line data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Line : GH_PersistentParam<GH_Line>
    {
        public Param_Line() : base(new GH_InstanceDescription("Line", "Ln", "Contains a collection of line segments", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("b8980519-4766-4151-a7d5-f8f9452320e7");
    }
}
