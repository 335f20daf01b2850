using System;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Whether the user chose to receive, and the UTC date from which packages are received
    /// (DateTime.MinValue for all of them).
    /// </summary>
    public class SelectedPackageFirstTimeResult
    {
        public SelectedPackageFirstTimeResult(bool isStartDateTimeSelected, DateTime selectedStartDateTime)
        {
            IsStartDateTimeSelected = isStartDateTimeSelected;
            SelectedStartDateTime = selectedStartDateTime;
        }

        public bool IsStartDateTimeSelected { get; }

        public DateTime SelectedStartDateTime { get; }
    }
}
