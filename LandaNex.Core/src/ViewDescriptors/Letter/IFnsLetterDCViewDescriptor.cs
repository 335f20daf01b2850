/*
 * Extends the letter view with sender and recipient, their titles, and a LetterDCStatus.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
    public interface IFnsLetterDCViewDescriptor : ILetterDCViewDescriptor
    {
        string Sender { get; }

        string SenderTitle { get; }

        string Recipient { get; }

        string RecipientTitle { get; }

        LetterDCStatus Status { get; }
    }
}
