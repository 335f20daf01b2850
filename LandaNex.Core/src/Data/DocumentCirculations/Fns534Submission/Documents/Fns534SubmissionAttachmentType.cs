/*
 * Attachment kinds for an Fns534 submission, with Russian display names given through
 * EnumDescription. Unknown and FormalizedWithFormName have the same description, so the display
 * text alone cannot tell them apart. Unknown is 0 and is therefore the default value.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents
{
    public enum Fns534SubmissionAttachmentType
    {
        [EnumDescription("Приложение")]
        Unknown,
        [EnumDescription("Приложение")]
        FormalizedWithFormName,
        [EnumDescription("Грузовая таможенная декларация / транзитная декларация")]
        CargoDeclaration,
        [EnumDescription("Добавочный лист к грузовой таможенной декларации / транзитной декларации")]
        CargoDeclarationAdditionalSheet,
        [EnumDescription("Пояснительная записка")]
        ExplanatoryNote,
        [EnumDescription("Заявление ревизионного союза сельскохозяйственных производителей")]
        AuditingUnionsStatement,
        [EnumDescription("Аудиторское заключение")]
        AuditReport
    }
}
