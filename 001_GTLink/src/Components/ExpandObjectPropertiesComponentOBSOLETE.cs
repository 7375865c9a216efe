using Grasshopper.Kernel;

namespace GTLink.Components
{
    /// <summary>Earlier Expand Object Properties, taking one property string an iteration.</summary>
    public class ExpandObjectPropertiesComponentOBSOLETE : ExpandObjectPropertiesComponent
    {
        protected override bool ListInput => false;

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
