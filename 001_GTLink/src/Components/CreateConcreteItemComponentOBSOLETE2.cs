/*
 * Hidden Grasshopper component kept for older definitions: it passes the concrete-item parameter
 * set and default attributes to its base, hides itself from the toolbar and supplies an icon.
 */
using GTLink.Tools;
using Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class CreateConcreteItemComponentOBSOLETE2 : CreateItemBaseComponentOBSOLETE
    {
        public CreateConcreteItemComponentOBSOLETE2() : base(ParamInfos.CreateConcreteItemComponent, DefaultAttributes.ConcreteItem)
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ConcreteItem;
    }
}
