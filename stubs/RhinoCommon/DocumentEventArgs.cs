// Stand-in for RhinoCommon's Rhino.DocumentEventArgs and DocumentOpenEventArgs: what document events carry.
using System;

namespace Rhino
{
    public class DocumentEventArgs : EventArgs
    {
        internal DocumentEventArgs(RhinoDoc document) { Document = document; }

        public RhinoDoc Document { get; }
    }

    public class DocumentOpenEventArgs : DocumentEventArgs
    {
        internal DocumentOpenEventArgs(RhinoDoc document) : base(document) { }
    }
}
