// Stand-in for Tekla Structures' profile catalog items: a library profile (by its name) or a parametric one
// (a prefix with dimensions, e.g. PL20*200), looked up in the stand-in's catalog.
namespace Tekla.Structures.Catalogs
{
    public abstract class ProfileItem
    {
        public string ProfileName { get; set; } = string.Empty;

        /// <summary>Sketched user profiles are not in the stand-in's catalog.</summary>
        public bool IsSketchedUserParametric => false;
    }

    public class LibraryProfileItem : ProfileItem
    {
        public bool Select(string profileName)
        {
            CatalogData.Profile profile = CatalogData.FindProfile(profileName, true, false);
            if (profile != null)
                ProfileName = profile.Name;
            return profile != null;
        }
    }

    public class ParametricProfileItem : ProfileItem
    {
        public bool Select(string profileName)
        {
            CatalogData.Profile profile = CatalogData.FindProfile(profileName, false, true);
            if (profile != null)
                ProfileName = profile.Name;
            return profile != null;
        }
    }
}
