// Stand-in for Grasshopper's GH_RuntimeMessage: a message an object raised while solving, and its level.
namespace Grasshopper.Kernel
{
    public enum GH_RuntimeMessageLevel
    {
        Blank,
        Remark,
        Warning,
        Error
    }

    public class GH_RuntimeMessage
    {
        public GH_RuntimeMessage(string message, GH_RuntimeMessageLevel type = GH_RuntimeMessageLevel.Blank)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; }
        public GH_RuntimeMessageLevel Type { get; }

        public override string ToString() => Type + ": " + Message;
    }
}
