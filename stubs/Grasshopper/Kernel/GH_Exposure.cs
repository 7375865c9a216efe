// Stand-in for Grasshopper's GH_Exposure: the toolbar section an object shows in.
using System;

namespace Grasshopper.Kernel
{
    [Flags]
    public enum GH_Exposure
    {
        hidden = -1,
        primary = 2,
        secondary = 4,
        tertiary = 8,
        quarternary = 16,
        quinary = 32,
        obscure = 65536
    }
}
