// Stand-in for Tekla Structures' reference models and their objects, which the link only names.
namespace Tekla.Structures.Model
{
    /// <summary>
    /// Tekla's ReferenceModel has members such as Filename; this stub has none.
    /// </summary>
    public class ReferenceModel : ModelObject
    {
    }

    public class ReferenceModelObject : ModelObject
    {
    }
}
