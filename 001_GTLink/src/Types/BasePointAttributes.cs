/*
 * Holds a base point's settings as public fields: name, description, coordinate system, geographic
 * and offset values, elevation, model location, angle to north and project flag.
 */
namespace GTLink.Types
{
    public class BasePointAttributes
    {
        public double AngleToNorth;
        public string CoordinateSystem;
        public string Description;
        public double EastWest;
        public double Elevation;
        public bool IsProjectBasePoint;
        public double Lattitude;
        public double LocationInModelX;
        public double LocationInModelY;
        public double LocationInModelZ;
        public double Longitude;
        public string Name;
        public double NorthSouth;
    }
}
