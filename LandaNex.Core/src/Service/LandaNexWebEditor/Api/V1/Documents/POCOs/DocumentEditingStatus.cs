/*
 * Enumerates the three editing states a web editor document can report.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs
{
    public enum DocumentEditingStatus
    {
        Editing,
        Finished,
        Cancelled
    }
}
