// Stand-in for Tekla Structures' Detail: a component on one primary object at a reference point.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Detail : BaseComponent
    {
        private ModelObject _primary;
        private Point _referencePoint;

        public AutoDirectionTypeEnum AutoDirectionType { get; set; }
        public DetailTypeEnum DetailType { get; set; }
        public PositionTypeEnum PositionType { get; set; }
        public int Class { get; set; }
        public Vector UpVector { get; set; } = new Vector();
        public string Code { get; set; } = string.Empty;

        public ModelObject GetPrimaryObject() => Read(_primary);

        public bool SetPrimaryObject(ModelObject primary)
        {
            _primary = primary;
            return true;
        }

        public Point GetReferencePoint() => _referencePoint;

        public bool SetReferencePoint(Point referencePoint)
        {
            _referencePoint = referencePoint;
            return true;
        }

        internal override IEnumerable<ModelObject> HangsOn() => new[] { _primary };
    }
}
