// Stand-in for Tekla Structures' Component: a component made from its input (objects, points, polygons). A component
// or plug-in whose catalog item lists input types takes only an input of those types, in that order.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;

namespace Tekla.Structures.Model
{
    public class Component : BaseComponent
    {
        private ComponentInput _input;

        public ComponentInput GetComponentInput() => _input;

        public bool SetComponentInput(ComponentInput input)
        {
            _input = input;
            return true;
        }

        public override bool Insert() => Fits() && base.Insert();

        public override bool Modify() => Fits() && base.Modify();

        private bool Fits()
        {
            List<InputItem.InputTypeEnum> types = CatalogData.Components
                .FirstOrDefault(c => c.Type == ComponentItem.ComponentTypeEnum.COMPONENT && c.Name == Name && c.Number == Number)?.InputTypes;
            return types == null || (_input?.Cast<InputItem>().Select(i => i.GetInputType()) ?? Enumerable.Empty<InputItem.InputTypeEnum>()).SequenceEqual(types);
        }

        internal override IEnumerable<ModelObject> HangsOn() => _input?.Objects() ?? Enumerable.Empty<ModelObject>();
    }
}
