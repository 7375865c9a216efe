// Stand-in for GH_IO's GH_ISerializable: an object that writes itself to a chunk and reads itself back.
using GH_IO.Serialization;

namespace GH_IO
{
    public interface GH_ISerializable
    {
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }
}
