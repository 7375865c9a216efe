// Stand-in for Tekla Structures' ProjectInfo: the project's base points.
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// Unlike Tekla's ProjectInfo, this stub has none of the project properties, such as Name or
    /// Number.
    /// </summary>
    public class ProjectInfo : Object
    {
        public static List<BasePoint> GetBasePoints()
        {
            lock (ModelStore.Lock)
                return ModelStore.BasePoints.Select(b => b.Copy()).ToList();
        }

        public static BasePoint GetBasePointByName(string name) => GetBasePoints().FirstOrDefault(b => b.Name == name);

        /// <summary>The base point with this GUID; one with an empty GUID when there is none.</summary>
        public static BasePoint GetBasePointByGuid(Guid guid) =>
            GetBasePoints().FirstOrDefault(b => b.Guid == guid && guid != Guid.Empty) ?? new BasePoint();

        /// <summary>Makes the base point the current one and sets the work plane to it (X axis turned by its angle to north).</summary>
        public static bool SetCurrentCoordsysToBasePoint(BasePoint basePoint)
        {
            lock (ModelStore.Lock)
            {
                if (!ModelStore.BasePoints.Any(b => b.Guid == basePoint.Guid))
                    return false;
                foreach (BasePoint stored in ModelStore.BasePoints)
                    stored.IsCurrentBasePoint = stored.Guid == basePoint.Guid;
                double angle = basePoint.AngleToNorth;
                ModelStore.WorkPlane = new TransformationPlane(new CoordinateSystem(
                    new Point(basePoint.LocationInModelX, basePoint.LocationInModelY, basePoint.LocationInModelZ),
                    new Vector(Math.Cos(angle), Math.Sin(angle), 0), new Vector(-Math.Sin(angle), Math.Cos(angle), 0)));
                return true;
            }
        }
    }
}
