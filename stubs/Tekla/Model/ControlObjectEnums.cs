// Stand-in for Tekla Structures' colours and line types of construction (control) objects.
namespace Tekla.Structures.Model
{
    public enum ControlObjectColorEnum
    {
        YELLOW_RED = -1,
        BLACK,
        WHITE,
        RED,
        GREEN,
        BLUE,
        CYAN,
        YELLOW,
        MAGENTA
    }

    public enum ControlObjectLineType
    {
        SolidLine,
        DashedLine,
        SOLID = SolidLine
    }
}
