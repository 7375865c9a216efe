/*
 * Turns profile strings typed by a user into Tekla catalog profile items, and converts them
 * between current-unit and system-unit forms. Every lookup uppercases the string first.
 * GetProfileItem tries the library catalog with the uppercased string as given, and only if that
 * fails does it convert to system units and try the parametric catalog. ProfileExists is just a
 * null check on that result.
 */
using GTLink.Properties;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;

namespace GTLink.Catalog
{
    class ProfileHelper
    {
        /// <summary>
        /// Returns the system-unit form only when asked to convert and the conversion succeeds;
        /// otherwise the input comes back unchanged, keeping its original letter case, since only
        /// the conversion input is uppercased.
        /// </summary>
        public static string GetSystemProfileString(string profileString, bool convertFromCurrentUnits)
        {
            if (convertFromCurrentUnits)
            {
                string systemProfileString = null;
                if (ProfileConversion.ConvertFromCurrentUnits(profileString.ToUpperInvariant(), out systemProfileString))
                    return systemProfileString;
                return profileString;
            }
            else
                return profileString;
        }

        /// <summary>
        /// Converts input profileString to system string. If conversion isn't possible the profileString is unaltered and false is returned.
        /// </summary>
        public static bool TryGetSystemProfileString(string profileString, out string sysProfileString)
        {
            if (ProfileConversion.ConvertFromCurrentUnits(profileString.ToUpperInvariant(), out sysProfileString))
                return true;

            // Overwrites the out value on failure so the caller gets the original string, not
            // whatever the failed conversion left there.
            sysProfileString = profileString;
            return false;
        }

        public static string GetCurrentUnitsProfileString(string profileString)
        {
            string currentUnitsProfileString = null;
            if (ProfileConversion.ConvertToCurrentUnits(profileString.ToUpperInvariant(), out currentUnitsProfileString))
                return currentUnitsProfileString;
            return profileString;
        }

        /// <summary>
        /// Get the Tekla library profile item fron the profile string. 
        /// If input profileString is already in inch system unit, convertFromCurrentUnits = false should be used.
        /// </summary>
        public static ProfileItem GetProfileItem(string profileString, bool convertFromCurrentUnits = true)
        {
            profileString = profileString.ToUpperInvariant();
            ProfileItem profilePI = null;

            var libraryProfileItem = new LibraryProfileItem();
            if (libraryProfileItem.Select(profileString))
            {
                profilePI = libraryProfileItem;
            }
            else
            {
                // Unit conversion applies only to the parametric attempt; library profile names
                // were matched above as typed, just uppercased.
                var sysProfileString = GetSystemProfileString(profileString, convertFromCurrentUnits);
                var parametricProfileItem = new ParametricProfileItem();
                if (parametricProfileItem.Select(sysProfileString))
                {
                    profilePI = parametricProfileItem;
                }
            }

            // Null when neither the library nor the parametric catalog accepts the string.
            return profilePI;
        }

        public static bool ProfileExists(string profileString, bool convert = true)
        {
            return GetProfileItem(profileString, convert) != null;
        }
    }
}
