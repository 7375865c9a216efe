using System.Windows.Forms;

namespace GrasshopperTeklaLink.Loader
{
    /// <summary>The loader's log window (the type of its _logForm field; the shipped loader logs nothing).</summary>
    public class LogForm : Form
    {
    }
}
