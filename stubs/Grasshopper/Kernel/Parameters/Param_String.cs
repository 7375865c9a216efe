// Stand-in for Grasshopper's Param_String: a parameter holding GH_String data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base(new GH_InstanceDescription("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("6c73f911-4225-43c0-aaa6-c9f55bbfed79");
    }
}
