// Stand-in for Grasshopper's Param_Geometry: a parameter holding IGH_GeometricGoo data.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Geometry : GH_PersistentParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry")) { }

        public override Guid ComponentGuid => new Guid("dc6f11ae-5e81-47bb-b028-b8f655a012ca");
    }
}
