/*
 * Keeps an ordered list of validation rules tied to controls and shows at most one error at a time
 * through a shared ErrorProvider. CheckRules checks every rule and marks the first wrong one.
 * CheckRules(Control) rechecks only the rules that watch a changed control. IsOK reports validity
 * without touching the display. When Enabled is false, every check reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    internal class ErrorProviderDecorator
    {
        public ErrorProviderDecorator(ErrorProvider errorProvider)
        {
            this.errorProvider = errorProvider;
        }

        public void AddRule(Control control, Func<bool> isWrong, string message)
        {
            // The same control both shows the error and is the one whose changes trigger the rule.
            AddRule(control, control, isWrong, message);
        }

        public void AddRule(Control viewControl, Control changedControl, Func<bool> isWrong, string message)
        {
            rules.Add(new ErrorRule(changedControl, isWrong, message, new ErrorProviderItemControl(errorProvider, viewControl), ValidationType.All));
        }

        public void AddRule(Control viewControl, IEnumerable<Control> changedControl, Func<bool> isWrong, string message)
        {
            rules.Add(new ErrorRule(changedControl, isWrong, message, new ErrorProviderItemControl(errorProvider, viewControl), ValidationType.All));
        }

        //Идет по порядку и выставляет ошибку для первого нашедшегося неправильного правила.
        public bool CheckRules()
        {
            // Errors are cleared even when disabled, so turning Enabled off and calling this
            // removes leftover marks.
            errorProvider.Clear();
            if(!Enabled)
                return true;
            // Rules are tried in the order they were added; with rules A and B both wrong, only
            // A's error is shown.
            var wrongRule = rules.FirstOrDefault(rule => rule.IsWrong);
            if(wrongRule != null)
            {
                wrongRule.ShowError();
                return false;
            }
            return true;
        }

        public void Clear()
        {
            errorProvider.Clear();
        }

        //Проверяет только правила, в которых есть указанный контрол.
        public void CheckRules(Control changedControl)
        {
            if(!Enabled)
                return;
            var rulesToCheck = rules.FindAll(rule => rule.ChangedControls.Contains(changedControl));
            // Only these rules lose their marks, so errors of rules that do not involve the
            // control stay visible.
            rulesToCheck.ForEach(rule => rule.ClearError());
            var wrongRule = rulesToCheck.FirstOrDefault(rule => rule.IsWrong);
            if(wrongRule != null)
                wrongRule.ShowError();
        }

        public bool IsOK()
        {
            if(!Enabled)
                return true;
            return rules.All(rule => !rule.IsWrong);
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private readonly ErrorProvider errorProvider;
        private bool enabled = true;
        private readonly List<ErrorRule> rules = new List<ErrorRule>();
    }
}
