namespace TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings
{
    /// <summary>
    /// For unattended runs: the job dialogs answer by themselves after Pause seconds.
    /// </summary>
    public class JobFormAutoClicksSettings
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// Seconds a dialog waits before it answers by itself.
        /// </summary>
        public int Pause { get; set; }
    }
}
