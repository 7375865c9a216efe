// Stand-in for RhinoCommon's Rhino.Geometry.GeometryBase: geometry that can be moved, copied and measured.
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public abstract class GeometryBase : Runtime.CommonObject
    {
        /// <summary>Applies the transform to the geometry in place.</summary>
        public abstract bool Transform(Transform xform);

        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));

        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) =>
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));

        public abstract GeometryBase Duplicate();

        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(ExtentPoints());

        /// <summary>Points whose bounding box is the geometry's.</summary>
        internal abstract IEnumerable<Point3d> ExtentPoints();
    }
}
