/*
 * Models the send-date confirmation document of a report circulation, which carries its own send
 * time alongside the creation time. It reports a fixed plain-text content type and maps to the
 * confirmation document type from MNSReportDC.DocumentTypes. Like every Document, constructing one
 * registers it with the given circulation.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public class Confirmation : MNSReportDocument
    {
        /// <summary>
        /// Query descriptors for the send time and for the owning circulation's Id, the latter
        /// using the "dc.Id" path Document also names in _DCId.
        /// </summary>
        public static readonly Field SendTimeField = new Field(typeof(Confirmation), "SendTime", typeof(DateTime));
        internal static readonly Field DCIdField = new Field(typeof(Confirmation), "dc.Id");

        /// <summary>
        /// Set only by the public constructors; the parameterless one leaves it at its default
        /// value.
        /// </summary>
        private readonly DateTime sendTime;

        public Confirmation([NotNull] IDC mnsReportDC, [NotNull] IDocumentContent documentContent, DateTime sendTime, DateTime creationTime)
            : base(mnsReportDC, documentContent, creationTime)
        {
            this.sendTime = sendTime;
        }

        public Confirmation([NotNull] IDC mnsReportDC, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime sendTime, DateTime creationTime)
            : base(mnsReportDC, contentAccessor, creationTime)
        {
            this.sendTime = sendTime;
        }

        [OnlyForNHibernate]
        private Confirmation()
        {
        }

        public override string UserType
        {
            get { return "Подтверждение даты отправки"; }
        }

        public DateTime SendTime
        {
            get { return sendTime; }
        }

        internal override DocumentType DocumentType()
        {
            // Taken from the shared report document types that MNSReportDC exposes, rather than
            // built here.
            return MNSReportDC.DocumentTypes.Confirmation;
        }

        /// <summary>
        /// Fixed regardless of the actual bytes, so ContentType for a confirmation is never
        /// detected from content.
        /// </summary>
        protected override ContentType GetContentType()
        {
            return ContentType.Plain866;
        }
    }
}
