// Stand-in for Tekla Structures' ComponentInput: the input of a component, item by item.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ComponentInput : IEnumerable
    {
        // Read by reflection: the items' type is not public, their InputType field is.
        private readonly ArrayList _InputObjects = new ArrayList();

        public int Count => _InputObjects.Count;

        public bool AddInputObject(ModelObject modelObject) => Add(InputItem.InputTypeEnum.INPUT_1_OBJECT, modelObject);

        public bool AddInputObjects(ArrayList objects) => Add(InputItem.InputTypeEnum.INPUT_N_OBJECTS, new ArrayList(objects));

        public bool AddOneInputPosition(Point point) => Add(InputItem.InputTypeEnum.INPUT_1_POINT, point);

        public bool AddTwoInputPositions(Point point1, Point point2) =>
            Add(InputItem.InputTypeEnum.INPUT_2_POINTS, new ArrayList { point1, point2 });

        public bool AddInputPolygon(Polygon polygon) => Add(InputItem.InputTypeEnum.INPUT_POLYGON, new ArrayList(polygon.Points));

        public IEnumerator GetEnumerator() =>
            _InputObjects.Cast<Item>().Select(i => new InputItem(i.InputType, i.Data)).ToList().GetEnumerator();

        /// <summary>The model objects in the input.</summary>
        internal IEnumerable<ModelObject> Objects() =>
            _InputObjects.Cast<Item>().SelectMany(i => i.Data is ArrayList list ? list.Cast<object>() : new[] { i.Data }).OfType<ModelObject>();

        private bool Add(InputItem.InputTypeEnum type, object data)
        {
            _InputObjects.Add(new Item { InputType = type, Data = data });
            return true;
        }

        private class Item
        {
            public InputItem.InputTypeEnum InputType;
            public object Data;
        }
    }
}
