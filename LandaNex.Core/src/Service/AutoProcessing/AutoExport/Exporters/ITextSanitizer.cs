/*
 * Declares one operation that turns a text into a sanitized text.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
    public interface ITextSanitizer
    {
        string Sanitize(string originalText);
    }
}
