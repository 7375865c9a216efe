// Stand-in for Tekla Structures' TeklaStructuresSettings: the advanced options. The folders Tekla is installed in
// (XSBIN, XS_DIR) are the stand-in's own folder; no other option is set here.
using System.IO;

namespace Tekla.Structures
{
    public static class TeklaStructuresSettings
    {
        public static bool GetAdvancedOption(string variableName, ref string value)
        {
            if (variableName != "XSBIN" && variableName != "XS_DIR")
                return false;
            value = Path.GetDirectoryName(typeof(TeklaStructuresSettings).Assembly.Location);
            return true;
        }
    }
}
