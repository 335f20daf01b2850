/*
 * SFR notice about correcting errors or mismatches, stored as XML with a fixed user-facing name.
 * Like the other SFR documents, it adds no state to Document and has a private constructor
 * reserved for NHibernate.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportProtocolRefinementNoticeDocument : Document, ISfrReportProtocolRefinementNoticeDocument
    {
        public SfrReportProtocolRefinementNoticeDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime) : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private SfrReportProtocolRefinementNoticeDocument()
        {
        }

        public override string UserType => "Уведомление об устранении ошибок и (или) несоответствий";

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }
    }
}
