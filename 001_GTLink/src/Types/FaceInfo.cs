/*
 * Holds a face outline polyline together with its father's MOInfo.
 */
using TeklaGeo = Tekla.Structures.Geometry3d;

namespace GTLink.Types
{
    public class FaceInfo
    {
        public MOInfo FatherInfo;
        public TeklaGeo.PolyLine Polygon;
    }
}
