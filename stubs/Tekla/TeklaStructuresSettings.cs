// Stand-in for Tekla Structures' TeklaStructuresSettings: the advanced options; none are set here.
namespace Tekla.Structures
{
    public static class TeklaStructuresSettings
    {
        public static bool GetAdvancedOption(string variableName, ref string value) => false;
    }
}
