/*
 * Offers a from/to pair of pickers that default to the earliest and latest package days of the
 * account. The getters turn the chosen local days into UTC bounds, with the end covering its whole
 * day.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Offers the period from the first to the last received package of the account; the chosen
    /// days are taken whole and returned in UTC.
    /// </summary>
    public class SelectPackagesPeriodForm : Form, ISelectPackagesPeriodForm
    {
        public SelectPackagesPeriodForm([NotNull] IAccount account, [NotNull] PackageInfoList packageInfoList)
        {
            // Dates from all groups are flattened into one list; its count is the number shown in
            // the label.
            var packageDates = packageInfoList.Groups.SelectMany(g => g.PackageInfos).Select(p => p.PackageDateTime).ToList();
            // With no packages, both ends default to the current time, so both pickers show today.
            var first = packageDates.Count == 0 ? DateTime.UtcNow : packageDates.Min();
            var last = packageDates.Count == 0 ? DateTime.UtcNow : packageDates.Max();

            Text = "Получение документов за период";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);
            var label = new Label
                {
                    Text = string.Format("Учетная запись «{0}»: документов на сервере — {1}. Выберите период, за который их получить.", account.Title, packageDates.Count),
                    Location = new Point(10, 10), Size = new Size(340, 40)
                };
            // UTC dates are shown as local days, so a package near midnight UTC can fall on the
            // neighbouring local day.
            fromPicker = new DateTimePicker {Format = DateTimePickerFormat.Short, Location = new Point(30, 55), Width = 120, Value = first.ToLocalTime().Date};
            toPicker = new DateTimePicker {Format = DateTimePickerFormat.Short, Location = new Point(200, 55), Width = 120, Value = last.ToLocalTime().Date};
            var fromLabel = new Label {Text = "с", Location = new Point(10, 58), AutoSize = true};
            var toLabel = new Label {Text = "по", Location = new Point(175, 58), AutoSize = true};
            var okButton = new Button {Text = "Получить", DialogResult = DialogResult.OK, Location = new Point(190, 95)};
            var cancelButton = new Button {Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(275, 95)};
            Controls.AddRange(new Control[] {label, fromLabel, fromPicker, toLabel, toPicker, okButton, cancelButton});
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public DateTime GetSelectedFromDateTime()
        {
            // The start is the chosen day's local midnight in UTC. For example, in UTC+3 it is
            // 21:00 UTC on the previous day.
            return fromPicker.Value.Date.ToUniversalTime();
        }

        /// <summary>
        /// One tick before the next local midnight is 23:59:59.9999999, which in UTC+3 converts to
        /// 20:59:59.9999999 UTC on the same day.
        /// </summary>
        public DateTime GetSelectedToDateTime()
        {
            // The last chosen day is included whole.
            return toPicker.Value.Date.AddDays(1).AddTicks(-1).ToUniversalTime();
        }

        /// <summary>
        /// Both pickers are read only through the getters, which can be called after the dialog has
        /// closed.
        /// </summary>
        private readonly DateTimePicker fromPicker;
        private readonly DateTimePicker toPicker;
    }
}
