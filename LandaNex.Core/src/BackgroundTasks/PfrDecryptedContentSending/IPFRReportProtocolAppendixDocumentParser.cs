/*
 * Tests raw protocol appendix content bytes for partially successful text and returns a boolean.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPFRReportProtocolAppendixDocumentParser
    {
        bool ContainsPartiallySuccessfulText(byte[] content);
    }
}
