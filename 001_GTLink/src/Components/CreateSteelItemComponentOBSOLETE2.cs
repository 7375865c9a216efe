/*
 * Registers a hidden variant of the item-creation component that uses the steel item default
 * attributes and icon.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Drawing;

namespace GTLink.Components
{
    public class CreateSteelItemComponentOBSOLETE2 : CreateItemBaseComponentOBSOLETE
    {

        public CreateSteelItemComponentOBSOLETE2() : base(ParamInfos.CreateItemComponent, DefaultAttributes.SteelItem) 
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Properties.Resources.SteelItem;
    }


}
