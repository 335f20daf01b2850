/*
 * A Document subtype whose only own behaviour is a fixed display label and an XML content type.
 * Construction and everything else are inherited from Document, with a private constructor left
 * for NHibernate loading.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportDeclineNoticeDocument : Document, ISfrReportDeclineNoticeDocument
    {
        public SfrReportDeclineNoticeDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, System.DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        /// <summary>
        /// Private so that only NHibernate can create empty instances when loading from storage.
        /// </summary>
        [OnlyForNHibernate]
        private SfrReportDeclineNoticeDocument()
        {
        }

        public override string UserType { get { return "Уведомление об отказе в приеме пакета"; } }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }
    }
}
