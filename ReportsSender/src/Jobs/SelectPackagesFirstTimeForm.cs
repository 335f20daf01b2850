/*
 * Asks, on the first receipt, whether to take all packages or only those from a chosen day. The
 * first constructor flattens the package list into dates and chains to the second, which builds
 * the controls and defaults the picker to the earliest day. GetResult turns the dialog's outcome
 * into a SelectedPackageFirstTimeResult in UTC.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Shown on the first receiving of a docflow type for an account: all documents found on the
    /// server are received, or only those from a chosen day on.
    /// </summary>
    public class SelectPackagesFirstTimeForm : Form, ISelectPackagesFirstTimeForm
    {
        /// <summary>
        /// Every package of every group contributes its date, so the count shown is the total
        /// across all groups.
        /// </summary>
        public SelectPackagesFirstTimeForm([NotNull] IAccount account, [NotNull] PackageInfoList packageInfoList, DCType dcType)
            : this(account, packageInfoList.Groups.SelectMany(g => g.PackageInfos).Select(p => p.PackageDateTime).ToList(), dcType)
        {
        }

        /// <summary>
        /// The dates are those of the documents found on the server, in UTC.
        /// </summary>
        public SelectPackagesFirstTimeForm([NotNull] IAccount account, [NotNull] IList<DateTime> packageDates, DCType dcType)
        {
            // An empty list falls back to the current time, so the picker shows today.
            var first = packageDates.Count == 0 ? DateTime.UtcNow : packageDates.Min();

            Text = "Первое получение документов";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 160);
            var label = new Label
                {
                    Text = string.Format("Учетная запись «{0}», {1}: на сервере найдено документов — {2}.", account.Title, EnumDescriptor.GetEnumDescription(dcType), packageDates.Count),
                    Location = new Point(10, 10), Size = new Size(360, 35)
                };
            allRadioButton = new RadioButton {Text = "Получить все документы", Location = new Point(10, 50), AutoSize = true, Checked = true};
            fromRadioButton = new RadioButton {Text = "Получить документы, начиная с", Location = new Point(10, 78), AutoSize = true};
            // The earliest UTC date is shown as a local day. For example, a package at 22:30 UTC
            // seen in UTC+3 lands on the next local day.
            fromPicker = new DateTimePicker {Format = DateTimePickerFormat.Short, Location = new Point(230, 76), Width = 120, Value = first.ToLocalTime().Date};
            // The buttons' DialogResult values close the dialog without click handlers.
            var okButton = new Button {Text = "Получить", DialogResult = DialogResult.OK, Location = new Point(210, 125)};
            var cancelButton = new Button {Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(295, 125)};
            Controls.AddRange(new Control[] {label, allRadioButton, fromRadioButton, fromPicker, okButton, cancelButton});
            // Enter presses Receive and Esc presses Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public SelectedPackageFirstTimeResult GetResult()
        {
            // Any close other than OK (Cancel, Esc or the close box) gives false with
            // DateTime.MinValue.
            if(DialogResult != DialogResult.OK)
                return new SelectedPackageFirstTimeResult(false, DateTime.MinValue);
            // The picked day's midnight is treated as local and converted; in UTC+3, local
            // midnight becomes 21:00 UTC on the previous day. "All" gives DateTime.MinValue.
            return new SelectedPackageFirstTimeResult(true, fromRadioButton.Checked ? fromPicker.Value.Date.ToUniversalTime() : DateTime.MinValue);
        }

        private readonly RadioButton allRadioButton;
        private readonly RadioButton fromRadioButton;
        private readonly DateTimePicker fromPicker;
    }
}
