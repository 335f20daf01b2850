/*
 * Watches a form for user clicks and cancels every registered countdown when one occurs. At
 * construction it hooks Click on the form and, recursively, on every control it holds at that
 * moment. A click whose arguments are not EventArgsTimer raises StopEvent and then calls Stop on
 * each clicker added through CreateButtonClicker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui
{
    public class FormButtonClicker
    {
        public event OnStopDelegate StopEvent;

        public FormButtonClicker(Form form)
        {
            BindUserClick(form);
        }

        public ButtonClicker CreateButtonClicker(ButtonAutoClick button)
        {
            // The button's own lazily created clicker is returned, so registering the same button
            // twice puts the same instance in the list twice.
            var clicker = button.ButtonClicker;
            list.Add(clicker);
            return clicker;
        }

        private void BindUserClick(Control control)
        {
            control.Click += Control_Click;

            foreach (Control childControl in control.Controls)
            {
                BindUserClick(childControl);
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            // ButtonAutoClick.PerformTimerClick passes EventArgsTimer, so an automatic click does
            // not cancel the countdowns.
            if (e is EventArgsTimer)
                return;

            // StopEvent is raised before the clickers are stopped, so subscribers run while the
            // countdown captions are still showing.
            OnStopEvent();

            foreach (ButtonClicker clicker in list)
            {
                clicker.Stop();
            }
        }

        private void OnStopEvent()
        {
            if (StopEvent != null)
            {
                StopEvent();
            }
        }

        public delegate void OnStopDelegate();

        private readonly List<ButtonClicker> list = new List<ButtonClicker>();
    }
}
