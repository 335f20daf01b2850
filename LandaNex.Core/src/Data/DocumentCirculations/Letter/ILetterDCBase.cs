/*
 * Shared letter circulation members: an optional account organization, a required letter document,
 * a required attachment array, a reply flag, and a nullable, settable receive time.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    /// <summary>
    /// Общие свойства писем в инспекцию ФНС и ПФР
    /// </summary>
    public interface ILetterDCBase : IDC
    {
        [CanBeNull]
        IOrganization AccountOrganization { get; }

        [NotNull]
        ILetterDocument LetterDocument { get; }

        [NotNull]
        LetterAttachmentDocument[] Attachments { get; }

        bool CanReply { get; }

        DateTime? ReceiveTime { get; set; }
    }
}
