// Stand-in for GH_IO's GH_Archive: the file a chunk belongs to, with the messages raised while reading it.
using System.Collections.Generic;

namespace GH_IO.Serialization
{
    public class GH_Archive
    {
        public List<GH_Message> Messages { get; } = new List<GH_Message>();
    }

    public class GH_Message
    {
        public GH_Message(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
