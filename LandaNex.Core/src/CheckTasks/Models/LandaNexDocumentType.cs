/*
 * Internal document kinds; Unknown is value 0, the enum's default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public enum LandaNexDocumentType
    {
        Unknown,
        Report,
        Warrant,
        Attachment
    }
}
