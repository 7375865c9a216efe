// Stand-in for RhinoCommon's Rhino.UnitSystem: the length units of a document.
namespace Rhino
{
    public enum UnitSystem
    {
        Millimeters,
        CustomUnits
    }
}
