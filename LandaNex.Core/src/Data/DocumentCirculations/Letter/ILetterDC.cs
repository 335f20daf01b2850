/*
 * Letter circulation contract that adds to the shared letter base a non-null array of unknown
 * documents, optional sender and recipient contacts, and a LetterDCStatus.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    /// <summary>
    /// Обращение в инспекцию ФНС
    /// </summary>
    public interface ILetterDC : ILetterDCBase, IOrganizationInspectionSubjectsProvider
    {
        [NotNull]
        LetterUnknownDocument[] UnknownDocuments { get; }

        [CanBeNull]
        LetterContact Sender { get; }

        [CanBeNull]
        LetterContact Recipient { get; }

        LetterDCStatus LetterStatus { get; }
    }
}
