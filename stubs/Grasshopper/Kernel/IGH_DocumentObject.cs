// Stand-in for Grasshopper's document object interfaces.
using System;

namespace Grasshopper.Kernel
{
    public interface IGH_DocumentObject
    {
        string Name { get; set; }
        string NickName { get; set; }
        Guid ComponentGuid { get; }
    }

    public interface IGH_Component : IGH_DocumentObject
    {
    }

    public interface IGH_Param : IGH_DocumentObject
    {
    }
}
