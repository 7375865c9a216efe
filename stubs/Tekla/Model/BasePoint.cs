// Stand-in for Tekla Structures' BasePoint: a named location of the project in the model, kept by the model by its GUID.
using System;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class BasePoint
    {
        internal BasePoint()
        {
        }

        public BasePoint(int id, Guid guid, string code, string name, string description, string coordinateSystem,
            double northSouth, double eastWest, double elevation, double latitude, double longitude,
            double locationInModelX, double locationInModelY, double locationInModelZ, double angleToNorth,
            bool isProjectBasePoint, bool isCurrentBasePoint)
        {
            Guid = guid;
            Name = name;
            Description = description;
            CoordinateSystem = coordinateSystem;
            NorthSouth = northSouth;
            EastWest = eastWest;
            Elevation = elevation;
            Latitude = latitude;
            Longitude = longitude;
            LocationInModelX = locationInModelX;
            LocationInModelY = locationInModelY;
            LocationInModelZ = locationInModelZ;
            AngleToNorth = angleToNorth;
            IsProjectBasePoint = isProjectBasePoint;
            IsCurrentBasePoint = isCurrentBasePoint;
        }

        public Guid Guid { get; private set; }
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string CoordinateSystem { get; set; } = string.Empty;
        public double NorthSouth { get; set; }
        public double EastWest { get; set; }
        public double Elevation { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double LocationInModelX { get; set; }
        public double LocationInModelY { get; set; }
        public double LocationInModelZ { get; set; }
        /// <summary>The angle from the model's Y axis to north, in radians.</summary>
        public double AngleToNorth { get; set; }
        public bool IsProjectBasePoint { get; set; }
        public bool IsCurrentBasePoint { get; set; }

        public bool Insert()
        {
            lock (ModelStore.Lock)
            {
                if (!ModelStore.IsOpen)
                    return false;
                Guid = Guid.NewGuid();
                ModelStore.BasePoints.Add(Copy());
                return true;
            }
        }

        public bool Modify()
        {
            lock (ModelStore.Lock)
            {
                int index = ModelStore.BasePoints.FindIndex(b => b.Guid == Guid && Guid != Guid.Empty);
                if (index < 0)
                    return false;
                ModelStore.BasePoints[index] = Copy();
                return true;
            }
        }

        internal BasePoint Copy() => (BasePoint)MemberwiseClone();
    }
}
