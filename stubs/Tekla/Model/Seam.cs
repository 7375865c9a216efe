// Stand-in for Tekla Structures' Seam: a component along an input polygon between a primary and secondary objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Seam : BaseComponent
    {
        private ModelObject _primary;
        private ArrayList _secondaries = new ArrayList();
        private Polygon _inputPolygon = new Polygon();

        public AutoDirectionTypeEnum AutoDirectionType { get; set; }
        public int Class { get; set; }
        public Vector UpVector { get; set; } = new Vector();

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

        public Polygon GetInputPolygon() => _inputPolygon;

        public bool SetInputPolygon(Polygon polygon)
        {
            _inputPolygon = polygon;
            return true;
        }

        internal override IEnumerable<ModelObject> HangsOn() => _secondaries.Cast<ModelObject>().Prepend(_primary);
    }
}
