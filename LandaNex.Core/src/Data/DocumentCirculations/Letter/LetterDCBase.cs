/*
 * Common base for letter circulations, tagged with the Letter circulation type. It fetches the
 * letter and its attachments from the circulation's documents. The check, remove and send
 * permissions are forwarded to LetterDCAvailability along with the UIStatus each subclass
 * supplies.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    [DCType(DCType.Letter)]
    public abstract class LetterDCBase : DC, ILetterDCBase
    {
        protected LetterDCBase(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        protected LetterDCBase()
        {
        }

        public IOrganization AccountOrganization
        {
            get { return OrganizationInner; }
        }

        public ILetterDocument LetterDocument
        {
            // Fetched from the circulation's documents on each read, not cached.
            get { return GetDocument<LetterDocument>(); }
        }

        public LetterAttachmentDocument[] Attachments
        {
            get { return GetDocuments<LetterAttachmentDocument>(); }
        }

        public abstract bool CanReply { get; }

        public override bool CanCheck
        {
            get { return LetterDCAvailability.CanCheck; }
        }

        public override bool CanRemove
        {
            get { return LetterDCAvailability.CanRemove(UIStatus); }
        }

        public override bool CanSend
        {
            get { return LetterDCAvailability.CanSend(UIStatus); }
        }

        public DateTime? ReceiveTime { get; set; }
    }
}
