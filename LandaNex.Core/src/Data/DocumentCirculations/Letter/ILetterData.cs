/*
 * Input for composing a letter. Topic, content, recipient and account organization are required,
 * while the parent letter circulation id and the attachments array are optional.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public interface ILetterData
    {
        [NotNull]
        string Topic { get; }

        [CanBeNull]
        Guid? ParentLetterDCId { get; }

        [NotNull]
        string Content { get; }

        [CanBeNull]
        IFileDocumentProxy[] Attachments { get; }

        [NotNull]
        LetterContact Recipient { get; }

        [NotNull]
        IOrganization AccountOrganization { get; }
    }
}
