using Grasshopper.Kernel;

namespace GTLink.Components
{
    /// <summary>Earlier Create Rebar Set, kept so old definitions open.</summary>
    public class CreateRebarSetComponentOBSOLETE : CreateRebarSetComponent
    {
        /// <summary>
        /// Hidden from the toolbar, but still loads wherever a saved definition uses it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
