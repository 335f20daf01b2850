/*
 * Refinement notice stored as a protocol document with XML content; like the decline notice, its
 * constructor copies the creation time into SendDateTime and sets IsAffirmative to false. The
 * private setters keep these values fixed after construction, and the protected parameterless
 * constructor lets NHibernate create instances when loading.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolRefinementNoticeDocument : Document, IPFRReportProtocolDocument
    {
        public PFRReportProtocolRefinementNoticeDocument(
            [NotNull] IDC pfrReportDC,
            [NotNull] IDocumentContent documentContent,
            DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
            SendDateTime = creationTime;
            IsAffirmative = false;
        }

        [OnlyForNHibernate]
        protected PFRReportProtocolRefinementNoticeDocument()
        {
        }

        public override string UserType => "Уведомление об устранении ошибок";
        public DateTime SendDateTime { get; private set; }
        public bool IsAffirmative { get; private set; }

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.Xml;
    }
}
