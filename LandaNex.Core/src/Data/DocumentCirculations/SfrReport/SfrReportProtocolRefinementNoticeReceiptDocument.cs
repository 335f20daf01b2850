/*
 * SFR receipt confirming that a protocol was delivered, with XML content. It shares its
 * user-facing name with the PFR receipt, so the display name alone does not tell the two
 * circulations apart.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportProtocolRefinementNoticeReceiptDocument : Document, ISfrReportProtocolRefinementNoticeReceiptDocument
    {
        public SfrReportProtocolRefinementNoticeReceiptDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime) : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private SfrReportProtocolRefinementNoticeReceiptDocument()
        {
        }

        public override string UserType => "Уведомление о доставке протокола";

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }
    }
}
