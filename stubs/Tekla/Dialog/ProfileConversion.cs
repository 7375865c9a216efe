// Stand-in for Tekla Structures' ProfileConversion: converts profile strings between the current units and the
// catalog's. The stand-in's model works in millimetres, so a profile string converts to itself.
namespace Tekla.Structures.Dialog
{
    public static class ProfileConversion
    {
        public static bool ConvertFromCurrentUnits(string profileString, out string converted)
        {
            converted = profileString;
            return !string.IsNullOrWhiteSpace(profileString);
        }

        /// <summary>The same conversion for callers that pass the result by reference.</summary>
        public static bool ConvertFromCurrentUnits(object profileString, ref string converted) =>
            ConvertFromCurrentUnits(profileString as string, out converted);

        public static bool ConvertToCurrentUnits(string profileString, out string converted) =>
            ConvertFromCurrentUnits(profileString, out converted);
    }
}
