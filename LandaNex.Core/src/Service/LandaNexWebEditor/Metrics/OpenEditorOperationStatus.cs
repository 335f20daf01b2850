/*
 * Enumerates the outcomes recorded when opening the web editor, with Unknown as the default zero
 * value.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public enum OpenEditorOperationStatus
    {
        Unknown,
        Success,
        Error,
        Cancelled
    }
}
