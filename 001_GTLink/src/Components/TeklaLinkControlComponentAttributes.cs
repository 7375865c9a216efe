using Grasshopper.Kernel.Attributes;

namespace GTLink.Components
{
    /// <summary>Plain component attributes of the Tekla link control (its menu is the component's context menu).</summary>
    public class TeklaLinkControlComponentAttributes : GH_ComponentAttributes
    {
        /// <summary>
        /// Adds no behaviour of its own; the base class does all layout and drawing.
        /// </summary>
        public TeklaLinkControlComponentAttributes(TeklaLinkControlComponent owner) : base(owner) { }
    }
}
