/*
 * CheckConfiguration returns true without inspecting any Tekla configuration.
 */
using System.Windows.Forms;
using Tekla.Structures;

namespace GTLink
{
    public class TeklaConfigurationChecker
    {
        public static bool CheckConfiguration()
        {        
            return true;
        }
    }
}
