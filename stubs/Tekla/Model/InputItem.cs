// Stand-in for Tekla Structures' InputItem: one item of a component's input or of a pick.
namespace Tekla.Structures.Model
{
    public class InputItem
    {
        public enum InputTypeEnum
        {
            INPUT_1_OBJECT,
            INPUT_N_OBJECTS,
            INPUT_1_POINT,
            INPUT_2_POINTS,
            INPUT_POLYGON,
            INPUT_1_PART,
            INPUT_2_PARTS,
            INPUT_3DPOLYGON,
            INPUT_PART
        }

        private readonly InputTypeEnum _type;
        private readonly object _data;

        internal InputItem(InputTypeEnum type, object data)
        {
            _type = type;
            _data = data;
        }

        public InputTypeEnum GetInputType() => _type;

        public object GetData() => _data;
    }
}
