using Grasshopper.Kernel;

namespace GTLink.Components
{
    /// <summary>Earlier Create Component, kept so old definitions open.</summary>
    public class CreateComponentComponentOBSOLETE3 : CreateComponentComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
