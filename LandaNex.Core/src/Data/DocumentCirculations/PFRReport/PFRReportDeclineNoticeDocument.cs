/*
 * Decline notice stored as a protocol document with XML content: the constructor copies the
 * creation time into SendDateTime and fixes IsAffirmative to false, unlike the check protocol,
 * which fixes it to true. The private setters leave both values unchanged after construction
 * except when NHibernate loads them.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportDeclineNoticeDocument : Document, IPFRReportProtocolDocument
    {
        public PFRReportDeclineNoticeDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
            SendDateTime = creationTime;
            IsAffirmative = false;
        }

        [OnlyForNHibernate]
        protected PFRReportDeclineNoticeDocument()
        {
        }

        public override string UserType => "Уведомление об отказе в приеме пакета";

        public DateTime SendDateTime { get; private set; }
        public bool IsAffirmative { get; private set; }

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.Xml;
    }
}
