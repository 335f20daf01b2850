/*
 * A TextBox whose Text is read through NormalizeLineEndings and written through
 * DeNormalizeLineEndings.
 */
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class TextBoxWrapper : TextBox
    {
        public override string Text
        {
            get { return TextNormalizer.NormalizeLineEndings(base.Text); }
            set { base.Text = TextNormalizer.DeNormalizeLineEndings(value); }
        }
    }
}
