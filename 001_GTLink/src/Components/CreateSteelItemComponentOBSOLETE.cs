/*
 * Registers a hidden Grasshopper component that builds steel items through the item-creation base,
 * using the generic item parameter info with default steel item attributes and no
 * deforming-attributes input.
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
    public class CreateSteelItemComponentOBSOLETE : CreateItemBaseComponentOBSOLETE
    {
        /// <summary>
        /// Overridden to false so the base is told not to offer the deforming-attributes input for
        /// steel items.
        /// </summary>
        public override bool ShowDeformingAttributesInput
        {
            get => false;
        }
        public CreateSteelItemComponentOBSOLETE() : base(
            ParamInfos.CreateItemComponent,
            DefaultAttributes.SteelItem
        )
        { }


        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.SteelItem; }

        }


    }
}
