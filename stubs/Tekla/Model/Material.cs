// Stand-in for Tekla Structures' Material: a part's material grade.
namespace Tekla.Structures.Model
{
    public class Material
    {
        public string MaterialString { get; set; } = string.Empty;
    }
}
