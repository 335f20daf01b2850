/*
 * Letter data that adds a registration number and an optional category to the LetterData fields.
 * Only the base fields are checked; pfrRegNumber and category are stored as passed.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class PfrLetterData : LetterData
    {
        public PfrLetterData
            ([NotNull] LetterContact recipient,
             [CanBeNull] System.Guid? parentLetterDCId,
             [NotNull] string topic, [CanBeNull] string category,
             [NotNull] string content, [CanBeNull] IFileDocumentProxy[] attachments,
             [NotNull] IOrganization accountOrganization, string pfrRegNumber)
            : base(recipient, parentLetterDCId, topic, content, attachments, accountOrganization)
        {
            PfrRegNumber = pfrRegNumber;
            Category = category;
        }

        [NotNull]
        public string PfrRegNumber { get; private set; }

        [CanBeNull]
        public string Category { get; private set; }
    }
}
