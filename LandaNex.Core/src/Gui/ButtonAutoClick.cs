/*
 * A button that can raise its own Click with a timer-marked argument, and that lazily creates and
 * keeps one ButtonClicker for counting down to that click.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class ButtonAutoClick : Button
    {
        public void PerformTimerClick()
        {
            OnClick(new EventArgsTimer());
        }

        public ButtonClicker ButtonClicker
        {
            get
            {
                if (buttonClicker == null)
                {
                    buttonClicker = new ButtonClicker(this);
                }
                return buttonClicker;
            }
        }

        private ButtonClicker buttonClicker;
    }
}
