/*
 * Derives from Form without adding or overriding any member.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class NonFlickeringForm : Form
    {
    }
}
