// Stand-in for Grasshopper's IGH_Goo and IGH_GeometricGoo: a value that flows through parameters.
using GH_IO;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo : GH_ISerializable
    {
        bool IsValid { get; }
        string IsValidWhyNot { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
    }

    /// <summary>
    /// Only bounds, copying and transforming are declared in this stub, unlike Grasshopper's
    /// interface, which also declares Morph and the referenced-geometry members.
    /// </summary>
    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        IGH_GeometricGoo DuplicateGeometry();
        IGH_GeometricGoo Transform(Transform xform);
    }
}
