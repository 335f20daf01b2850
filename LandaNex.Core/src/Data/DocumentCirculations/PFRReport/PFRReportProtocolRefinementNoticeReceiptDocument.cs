/*
 * Receipt confirming that a protocol was delivered. Unlike the protocol documents, it implements
 * no protocol interface and carries no send time or affirmative flag, only a fixed user-facing
 * name and an XML content type.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolRefinementNoticeReceiptDocument : Document
    {
        public PFRReportProtocolRefinementNoticeReceiptDocument(
            [NotNull] IDC pfrReportDC,
            [NotNull] IDocumentContent documentContent,
            DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        protected PFRReportProtocolRefinementNoticeReceiptDocument()
        {
        }

        public override string UserType => "Уведомление о доставке протокола";

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.Xml;
    }
}
