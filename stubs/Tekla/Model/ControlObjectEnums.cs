// Stand-in for Tekla Structures' colours and line types of construction (control) objects.
namespace Tekla.Structures.Model
{
    public enum ControlObjectColorEnum
    {
        GREEN,
        YELLOW
    }

    public enum ControlObjectLineType
    {
        SolidLine,
        DashedLine,
        SOLID = SolidLine
    }
}
