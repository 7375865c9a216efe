// Stand-in for Grasshopper's parameter enums: how a parameter hands out its data, remaps it, and where it sits.
namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess
    {
        item,
        list,
        tree
    }

    public enum GH_DataMapping
    {
        None,
        Flatten,
        Graft
    }

    public enum GH_ParamKind
    {
        floating,
        input,
        output
    }

    public enum GH_ParameterSide
    {
        Input,
        Output
    }
}
