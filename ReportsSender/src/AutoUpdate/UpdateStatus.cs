namespace TelnoVik.GARLENOR.ReportsSender.AutoUpdate
{
    /// <summary>
    /// How strongly an update is offered: Blocking when the server no longer works with this
    /// version.
    /// </summary>
    public enum UpdateStatus
    {
        Recommended,
        Blocking,
    }
}
