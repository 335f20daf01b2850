/*
 * Counts down once per second on a WinForms timer, shows the remaining seconds after the button's
 * original caption, and clicks the button when the count reaches zero. Stop restores the caption
 * and is also what FormButtonClicker calls to cancel a pending click.
 */
using System;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class ButtonClicker
    {
        public ButtonClicker(ButtonAutoClick button)
        {
            this.button = button;
            // The caption is captured once here, so a caption changed later is overwritten by
            // Stop.
            initText = button.Text;
            timer = new Timer();
        }

        public void PerformPendingClick(int seconds)
        {
            // A disabled button gets no countdown at all.
            if (!button.Enabled)
                return;

            secondsToNextClick = seconds;
            timer.Interval = 1000;
            timer.Tick += timer_Tick;
            timer.Start();
        }

        public void Stop()
        {
            timer.Tick -= timer_Tick;
            timer.Stop();
            button.Text = initText;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // With seconds = 3 the ticks show "(3)", "(2)", "(1)" and "(0)", and the click comes
            // on the fourth tick, about four seconds after the start.
            button.Text = string.Format("{0} ({1})", initText, secondsToNextClick);
            if (secondsToNextClick == 0)
            {
                // Stop runs before the click, so the caption is already restored when click
                // handlers see the button.
                Stop();
                button.PerformTimerClick();
            }
            else
            {
                secondsToNextClick--;
            }
        }

        private readonly ButtonAutoClick button;
        private readonly Timer timer;
        private readonly string initText;
        private int secondsToNextClick;
    }
}
