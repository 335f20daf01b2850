using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    // Возможные URL'ы, начинающиеся на
    // http://mail.services.pfrf.ru/1c/PackageHandleClient.asmx - старый интерфейс
    // http://mail.services.pfrf.ru/1c/PackageHandleClientP1.asmx - новый интерфейс
    public interface IPFRReportBPIProtocolDocument : IPFRReportProtocolDocument
    {
        /// <summary>
        /// Null when no appendix matches the given protocol attachment id.
        /// </summary>
        [CanBeNull]
        string FindAppendixFilename(Guid protocolAttachmentId);

        /// <summary>
        /// Never null; empty when the protocol lists no bunches or attachments.
        /// </summary>
        [NotNull]
        string[] GetBunchesAndAttachmentsFilenames();
    }
}
