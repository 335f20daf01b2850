/*
 * Letter circulation that keeps an internal LetterDCStatus and shows it to the UI through
 * LetterDCStatusConverter. The status starts as NotSended and changes only through SetStatus,
 * which refuses to leave NewsLetter once it is set. The reply permission, the UI status and the
 * base class's account organization all read from this state.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterDC : LetterDCBase, ILetterDC
    {
        // нужно для NHibernate
        internal const string _OrganizationId = "Organization.Id";

        private LetterDCStatus status = LetterDCStatus.NotSended;

        public LetterDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        [OnlyForNHibernate]
        private LetterDC()
            : base()
        {
        }

        public LetterContact Sender { get; set; }

        public LetterContact Recipient { get; set; }

        public LetterUnknownDocument[] UnknownDocuments
        {
            get { return GetDocuments<LetterUnknownDocument>(); }
        }

        public override DCUIStatus UIStatus
        {
            // Converted on every read, so the UI status always follows the current field value.
            get { return LetterDCStatusConverter.GetDCStatus(status); }
        }

        public override bool CanReply
        {
            // Only incoming letters can be answered; sent, unsent and newsletter circulations
            // cannot.
            get { return status == LetterDCStatus.Incoming; }
        }

        public IOrganization Organization { get; set; }

        public Inspection Inspection
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Внутренний статус документооборота письма.
        /// </summary>
        public LetterDCStatus LetterStatus
        {
            get { return status; }
        }

        public void SetStatus(LetterDCStatus newStatus)
        {
            // Setting the current status again does nothing, even for NewsLetter. Otherwise
            // NewsLetter is final: a change from NotSended to NewsLetter is allowed, but a later
            // call with Sended throws InvalidOperationException.
            if(newStatus == status)
                return;
            if(status == LetterDCStatus.NewsLetter)
                throw new InvalidOperationException(string.Format("Текущий статус документооборота писем изменить нельзя: \"{0}\".", status));
            status = newStatus;
        }

        protected override IOrganization OrganizationInner
        {
            // Feeds AccountOrganization in LetterDCBase, so that property returns whatever
            // Organization currently holds.
            get { return Organization; }
        }
    }
}
