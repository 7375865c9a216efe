// Stand-in for Grasshopper's solution events and the callback of a scheduled solution.
using System;

namespace Grasshopper.Kernel
{
    public enum GH_ProcessStep
    {
        PreProcess,
        Process,
        PostProcess
    }

    public delegate void GH_ScheduleDelegate(GH_Document doc);

    public class GH_SolutionEventArgs : EventArgs
    {
        public GH_SolutionEventArgs(GH_Document document)
        {
            Document = document;
        }

        public GH_Document Document { get; }
    }
}
