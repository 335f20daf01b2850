/*
 * Document with a settable flag saying whether its decrypted content was sent.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPFRReportDescriptionDocument : IDocument
    {
        bool HasDecryptedContentSent { get; set; }
    }
}
