// Stand-in for Tekla Structures' ModelObjectSelector (Tekla.Structures.Model): selects objects from the model.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ModelObjectSelector
    {
        internal ModelObjectSelector()
        {
        }

        public ModelObjectEnumerator GetAllObjects() => new ModelObjectEnumerator(ModelStore.All());

        public ModelObjectEnumerator GetAllObjectsWithType(ModelObject.ModelObjectEnum type) =>
            new ModelObjectEnumerator(ModelObject.OfEnumType(ModelStore.All(), type));

        /// <summary>The objects that pass the selection filter of this name.</summary>
        public ModelObjectEnumerator GetObjectsByFilterName(string filterName) =>
            new ModelObjectEnumerator(ModelStore.All().Where(o => Operations.Operation.ObjectMatchesToFilter(o, filterName)));

        public ModelObjectEnumerator GetFilteredObjectsWithType(ModelObject.ModelObjectEnum type, string filterName) =>
            new ModelObjectEnumerator(ModelObject.OfEnumType(ModelStore.All(), type).Where(o => Operations.Operation.ObjectMatchesToFilter(o, filterName)));

        /// <summary>The objects that reach into the box between the two points, in the current work plane.</summary>
        public ModelObjectEnumerator GetObjectsByBoundingBox(Point minPoint, Point maxPoint)
        {
            Matrix toLocal = ModelStore.WorkPlane.TransformationMatrixToLocal;
            Point min = new Point(System.Math.Min(minPoint.X, maxPoint.X), System.Math.Min(minPoint.Y, maxPoint.Y), System.Math.Min(minPoint.Z, maxPoint.Z));
            Point max = new Point(System.Math.Max(minPoint.X, maxPoint.X), System.Math.Max(minPoint.Y, maxPoint.Y), System.Math.Max(minPoint.Z, maxPoint.Z));
            return new ModelObjectEnumerator(ModelStore.All().Where(o =>
            {
                // Overlap is tested on the box around the object's extent points in the work
                // plane, not on its solid as in Tekla; an object that gives no extent points is
                // never returned.
                List<Point> points = o.ExtentPoints().Select(toLocal.Transform).ToList();
                return points.Count > 0
                    && points.Min(p => p.X) <= max.X && points.Max(p => p.X) >= min.X
                    && points.Min(p => p.Y) <= max.Y && points.Max(p => p.Y) >= min.Y
                    && points.Min(p => p.Z) <= max.Z && points.Max(p => p.Z) >= min.Z;
            }));
        }
    }
}
