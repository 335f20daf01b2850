using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// One check of a form: the controls whose changes trigger it, the test that finds the input
    /// wrong, and the message shown on the icon of the error control.
    /// </summary>
    internal class ErrorRule
    {
        public ErrorRule([NotNull] Control changedControl, [NotNull] Func<bool> isWrong, [NotNull] string message, [NotNull] ErrorProviderItemControl errorControl, ValidationType validationType)
            : this(new[] {changedControl}, isWrong, message, errorControl, validationType)
        {
        }

        public ErrorRule([NotNull] IEnumerable<Control> changedControls, [NotNull] Func<bool> isWrong, [NotNull] string message, [NotNull] ErrorProviderItemControl errorControl, ValidationType validationType)
        {
            ChangedControls = changedControls.ToList();
            this.isWrong = isWrong;
            this.message = message;
            this.errorControl = errorControl;
            ValidationType = validationType;
        }

        [NotNull]
        public List<Control> ChangedControls { get; }

        public ValidationType ValidationType { get; }

        /// <summary>
        /// Evaluated on every read.
        /// </summary>
        public bool IsWrong
        {
            get { return isWrong(); }
        }

        public void ShowError()
        {
            errorControl.ShowError(message);
        }

        public void ClearError()
        {
            errorControl.ClearError();
        }

        private readonly Func<bool> isWrong;
        private readonly string message;
        private readonly ErrorProviderItemControl errorControl;
    }
}
