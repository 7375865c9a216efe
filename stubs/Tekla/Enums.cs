// Stand-in for Tekla Structures' enums of the Tekla.Structures namespace used by components and details.
namespace Tekla.Structures
{
    public enum AutoDirectionTypeEnum
    {
        AUTODIR_NA,
        AUTODIR_DETAIL,
        AUTODIR_FROM_ATTRIBUTES,
        AUTODIR_FROM_ATTRIBUTE_FILE,
        AUTODIR_VECTOR_BASED
    }

    public enum DetailTypeEnum
    {
        INTERMEDIATE
    }

    public enum PositionTypeEnum
    {
    }
}
