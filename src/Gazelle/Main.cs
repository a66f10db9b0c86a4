using System.Windows.Forms;

namespace Gazelle
{
    public class Main : Form
    {
    }
}
