/*
 * Groups a Tekla model Position with a Rhino up vector in one mutable object.
 */
using Tekla.Structures.Model;
using Rhino.Geometry;

namespace GTLink.Types
{
    public class PositionEx
    {
        public Position Position;
        public Vector3d UpVector;
    }
}
