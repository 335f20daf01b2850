/*
 * String constants for document kinds, each value spelled exactly like its field name. Blank lines
 * group them by area: the general report flow, result and warrant protocol documents, Ion, PFR,
 * the check document, letters, Fss and Stat. Because they are const, their values are copied into
 * every assembly that compiles against them. A changed value therefore takes effect only after
 * those assemblies are rebuilt.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public static class DocumentDiscriminators
  {
    /// <summary>
    /// The basic kinds without the Document suffix come first: Report, Confirmation, Protocol,
    /// ProviderProtocol and FnsGprNotification.
    /// </summary>
    public const string Report = "Report";
    public const string Confirmation = "Confirmation";
    public const string Protocol = "Protocol";
    public const string ProviderProtocol = "ProviderProtocol";
    public const string FnsGprNotification = "FnsGprNotification";
    public const string WarrantDocument = "WarrantDocument";
    public const string DateConfirmationDocument = "DateConfirmationDocument";
    public const string DeliveryNotificationDocument = "DeliveryNotificationDocument";
    public const string ErrorMessageDocument = "ErrorMessageDocument";

    /// <summary>
    /// Acceptance and processing results, with positive and negative variants kept as separate
    /// kinds, followed by the warrant provider protocol and report attachment kinds.
    /// </summary>
    public const string AcceptanceResult2NdflProtocolDocument = "AcceptanceResult2NdflProtocolDocument";
    public const string AcceptanceResult2NdflRegistryDocument = "AcceptanceResult2NdflRegistryDocument";
    public const string AcceptanceResultNegativeDocument = "AcceptanceResultNegativeDocument";
    public const string AcceptanceResultPositiveDocument = "AcceptanceResultPositiveDocument";
    public const string ProcessingResultNegativeDocument = "ProcessingResultNegativeDocument";
    public const string ProcessingResultPositiveDocument = "ProcessingResultPositiveDocument";
    public const string WarrantProviderProtocolDocument = "WarrantProviderProtocolDocument";
    public const string ReportAttachmentDocument = "ReportAttachmentDocument";

    /// <summary>
    /// Ion request, response, protocol and request acknowledgement kinds.
    /// </summary>
    public const string FnsIonRequestDocument = "FnsIonRequestDocument";
    public const string FnsIonResponseDocument = "FnsIonResponseDocument";
    public const string FnsIonProtocolDocument = "FnsIonProtocolDocument";
    public const string FnsIonRequestAcknowledgementDocument = "FnsIonRequestAcknowledgementDocument";

    /// <summary>
    /// PFR report kinds. The prefix here is upper-case PFR, while the letter kinds below use Pfr,
    /// so the strings differ under case-sensitive comparison.
    /// </summary>
    public const string PFRBunchDocument = "PFRBunchDocument";
    public const string PFRAttachmentDocument = "PFRAttachmentDocument";
    public const string PFRReportAcknowledgementDocument = "PFRReportAcknowledgementDocument";
    public const string PFRReportDescriptionDocument = "PFRReportDescriptionDocument";
    public const string PFRReportProtocolDocument = "PFRReportProtocolDocument";
    public const string PFRReportProtocolAppendixDocument = "PFRReportProtocolAppendixDocument";

    public const string CheckDocument = "CheckDocument";

    /// <summary>
    /// Letter kinds, including the two Pfr letter acknowledgement and description kinds.
    /// </summary>
    public const string LetterDocument = "LetterDocument";
    public const string LetterAttachmentDocument = "LetterAttachmentDocument";
    public const string LetterConfirmationDocument = "LetterConfirmationDocument";
    public const string LetterUnknownDocument = "LetterUnknownDocument";
    public const string PfrLetterAcknowledgementDocument = "PfrLetterAcknowledgementDocument";
    public const string PfrLetterDescriptionDocument = "PfrLetterDescriptionDocument";

    /// <summary>
    /// Fss report, confirmation, check, delivery, error and protocol kinds.
    /// </summary>
    public const string FssReportDocument = "FssReportDocument";
    public const string FssReportConfirmationDocument = "FssReportConfirmationDocument";
    public const string FssCheckDocument = "FssCheckDocument";
    public const string FssDeliveryNotificationDocument = "FssDeliveryNotificationDocument";
    public const string FssErrorDocument = "FssErrorDocument";
    public const string FssProtocolDocument = "FssProtocolDocument";
    public const string FssProtocolErrorDocument = "FssProtocolErrorDocument";

    /// <summary>
    /// Stat report kinds. Beside the older positive and negative protocol pair, the V2 protocol
    /// constants add a conditional positive outcome.
    /// </summary>
    public const string StatReportDocument = "StatReportDocument";
    public const string StatReportDateConfirmationDocument = "StatReportDateConfirmationDocument";
    public const string StatReportDeliveryNotificationDocument = "StatReportDeliveryNotificationDocument";
    public const string StatReportProviderProtocolDocument = "StatReportProviderProtocolDocument";
    public const string StatReportProtocolPositiveDocument = "StatReportProtocolPositiveDocument";
    public const string StatReportProtocolNegativeDocument = "StatReportProtocolNegativeDocument";
    public const string StatReportProtocolV2PositiveDocument = "StatReportProtocolV2PositiveDocument";
    public const string StatReportProtocolV2ConditionalPositiveDocument = "StatReportProtocolV2ConditionalPositiveDocument";
    public const string StatReportProtocolV2NegativeDocument = "StatReportProtocolV2NegativeDocument";
  }
}
