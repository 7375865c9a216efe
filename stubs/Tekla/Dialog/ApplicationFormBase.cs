// Stand-in for Tekla Structures' ApplicationFormBase: the base of dialogs of Tekla applications, a plain Form here.
using System.Windows.Forms;

namespace Tekla.Structures.Dialog
{
    public class ApplicationFormBase : Form
    {
    }
}
