namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// The program's own services, handed to the parts of the main window. No member is called
    /// yet.
    /// </summary>
    public class ReportSenderCore
    {
    }
}
