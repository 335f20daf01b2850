/*
 * Classifies Sfr report attachments by the document they belong to: the report itself, or the
 * delivery, decline, check protocol, error-correction or non-delivery notices. It then exposes
 * that kind on the attachment document.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    /// <summary>
    /// Explicit values 0 to 6, each with a display description; Unknown is zero, so an unset value
    /// reads as Unknown.
    /// </summary>
    public enum SfrReportAttachmentType
    {
        [EnumDescription("Приложение")]
        Unknown = 0,

        [EnumDescription("Приложение к отчету")]
        ReportAttachment = 1,

        [EnumDescription("Приложение к уведомлению о доставке")]
        AcknowledgementAttachment = 2,

        [EnumDescription("Приложение к уведомлению об отказе в приеме пакета")]
        DeclineNoticeAttachment = 3,

        [EnumDescription("Приложение к протоколу проверки")]
        ProtocolCheckAttachment = 4,

        [EnumDescription("Приложение к уведомлению об устранении ошибок и (или) несоответствий")]
        ProtocolRefinementNoticeAttachment = 5,

        [EnumDescription("Приложение к уведомлению о невозможности доставки документа")]
        ImpossibleDeliveryNoticeAttachment = 6
    }

    /// <summary>
    /// Attachment document tagged with its SfrReportAttachmentType.
    /// </summary>
    public interface ISfrReportAttachmentDocument : IAttachmentDocument
    {
        SfrReportAttachmentType AttachmentType { get; }
    }
}
