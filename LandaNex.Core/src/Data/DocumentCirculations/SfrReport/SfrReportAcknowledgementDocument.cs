/*
 * A Document subtype that adds only a fixed display label and a content type that is always XML.
 * Everything else, including construction from the circulation, content and creation time, comes
 * from the base Document.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportAcknowledgementDocument : Document, ISfrReportAcknowledgementDocument
    {
        public SfrReportAcknowledgementDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, System.DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        /// <summary>
        /// Parameterless constructor kept private so that only NHibernate uses it to load stored
        /// instances; application code must go through the public constructor.
        /// </summary>
        [OnlyForNHibernate]
        private SfrReportAcknowledgementDocument()
        {
        }

        public override string UserType { get { return "Уведомление о доставке отчета"; } }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }
    }
}
