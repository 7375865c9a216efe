// Stand-in for Tekla Structures' Connection: a component joining secondary objects to a primary one.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Connection : BaseComponent
    {
        private ModelObject _primary;
        private ArrayList _secondaries = new ArrayList();

        public AutoDirectionTypeEnum AutoDirectionType { get; set; }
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

        public ArrayList GetSecondaryObjects() => new ArrayList(_secondaries.Cast<ModelObject>().Select(Read).ToList());

        public bool SetSecondaryObjects(ArrayList secondaries)
        {
            _secondaries = new ArrayList(secondaries);
            return true;
        }

        internal override IEnumerable<ModelObject> HangsOn() => _secondaries.Cast<ModelObject>().Prepend(_primary);
    }
}
