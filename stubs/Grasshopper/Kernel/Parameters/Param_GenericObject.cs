// Stand-in for Grasshopper's Param_GenericObject: a parameter holding IGH_Goo data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(new GH_InstanceDescription("Data", "Data", "Contains a collection of generic data", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0");
    }
}
