/*
 * Registers a hidden Grasshopper component that builds concrete items through the item-creation
 * base, supplying the concrete item's parameter info and default concrete attributes and switching
 * off the deforming-attributes input.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using GTLink.Properties;

namespace GTLink.Components
{
    public class CreateConcreteItemComponentOBSOLETE : CreateItemBaseComponentOBSOLETE
    {
        /// <summary>
        /// Overridden to false so the base is told not to offer the deforming-attributes input for
        /// concrete items.
        /// </summary>
        public override bool ShowDeformingAttributesInput
        {
            get => false;
        }
        public CreateConcreteItemComponentOBSOLETE() : base(
            ParamInfos.CreateConcreteItemComponent,
            DefaultAttributes.ConcreteItem
        )
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.ConcreteItem; }

        }


    }
}
