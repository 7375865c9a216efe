/*
 * Abstract base for Tekla-linked persistent parameters over GH_Goo<T>. It offers a Tekla
 * connection check that reports a failure as a runtime error, and a component GUID looked up for
 * each concrete type.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System;

namespace GTLink.Types
{
    public abstract class TeklaParamBase<T> : GH_PersistentParam<GH_Goo<T>>
    {
        public TeklaParamBase(GH_InstanceDescription tag)
            : base(tag) { }
        
        public bool IsConnectedToTekla(bool showErrorMessage = true)
        {
            string message = "";
            var isConnected = GrasshopperTeklaLinkInfo.IsConnectedToTekla(ref message);
            if (isConnected)
                return true;
            // Passing false lets callers test the connection without adding an error to the
            // canvas.
            if (showErrorMessage)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
            return false;
        }


        public override Guid ComponentGuid => VersionSpecificConstants.GetGuid(GetType());
    }
}
