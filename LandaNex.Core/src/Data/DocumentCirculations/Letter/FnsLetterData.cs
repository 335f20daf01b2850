/*
 * Letter data that adds an optional sender to the fields LetterData holds and checks. The sender
 * is stored as given and may be null, and every other argument goes to the base constructor
 * unchanged.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class FnsLetterData : LetterData
    {
        public FnsLetterData
            ([CanBeNull] LetterContact sender, [NotNull] LetterContact recipient, [CanBeNull] System.Guid? parentLetterDCId,
             [NotNull] string topic, [NotNull] string content,
             [CanBeNull] IFileDocumentProxy[] attachments, [NotNull] IOrganization accountOrganization)
            : base(recipient, parentLetterDCId, topic, content, attachments, accountOrganization)
        {
            Sender = sender;
        }

        [CanBeNull]
        public LetterContact Sender { get; private set; }
    }
}
