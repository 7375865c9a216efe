// Stand-in for Grasshopper's GH_GeometricGoo<T>: goo holding geometry that can be bounded, copied and transformed.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

        public abstract BoundingBox Boundingbox { get; }
        public abstract IGH_GeometricGoo DuplicateGeometry();

        /// <summary>Transforms the geometry in place and returns this goo.</summary>
        public abstract IGH_GeometricGoo Transform(Transform xform);

        public override IGH_Goo Duplicate() => DuplicateGeometry();
    }
}
