// Stand-in for RhinoCommon's Rhino.Runtime.CommonObject: the base of the geometry classes.
namespace Rhino.Runtime
{
    public abstract class CommonObject
    {
        public bool IsValid => IsValidWithLog(out _);

        /// <summary>Whether the object is usable; log says why not.</summary>
        public virtual bool IsValidWithLog(out string log)
        {
            log = string.Empty;
            return true;
        }
    }
}
