// Stand-in for Tekla Structures' Profile: a part's profile name.
namespace Tekla.Structures.Model
{
    public class Profile
    {
        public string ProfileString { get; set; } = string.Empty;
    }
}
