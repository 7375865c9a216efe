// Stand-in for Grasshopper's GH_Cluster: a component holding a document of its own.
using System;

namespace Grasshopper.Kernel.Special
{
    public class GH_Cluster : GH_Component
    {
        private readonly GH_Document m_internalDocument = new GH_Document();

        public GH_Cluster() : base("Cluster", "Cluster", "Contains a cluster of Grasshopper components", "Params", "Util")
        {
            m_internalDocument.Owner = this;
        }

        public override Guid ComponentGuid => new Guid("87b2a331-3654-4487-ae6c-74aae196a30a");

        /// <summary>The internal document; clusters here have no password.</summary>
        public GH_Document Document(string password) => m_internalDocument;

        public GH_Document OwnerDocument() => OnPingDocument();

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        /// <summary>
        /// Passes no input data in and sets no outputs, unlike Grasshopper's cluster.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) => m_internalDocument.NewSolution(false);
    }
}
