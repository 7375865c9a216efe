// Stand-in for Grasshopper's object-changed event: what changed on a document object.
using System;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Two values only; Grasshopper's enum has more, NickName among them.
    /// </summary>
    public enum GH_ObjectEventType
    {
        Custom,
        Hidden
    }

    public delegate void GH_ObjectChangedEventHandler(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e);

    public class GH_ObjectChangedEventArgs : EventArgs
    {
        public GH_ObjectChangedEventArgs(GH_ObjectEventType type, string customEvent = null)
        {
            Type = type;
            CustomEvent = customEvent;
        }

        public GH_ObjectEventType Type { get; }
        public string CustomEvent { get; }
    }
}
