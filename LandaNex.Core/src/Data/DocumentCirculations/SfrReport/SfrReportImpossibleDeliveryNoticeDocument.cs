/*
 * Notice that a document could not be delivered, kept in an SFR report circulation as an XML
 * document with a fixed user-facing type name. The private parameterless constructor exists only
 * so NHibernate can create it when loading.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportImpossibleDeliveryNoticeDocument : Document, ISfrReportImpossibleDeliveryNoticeDocument
    {
        public SfrReportImpossibleDeliveryNoticeDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime) : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private SfrReportImpossibleDeliveryNoticeDocument()
        {
        }

        public override string UserType => "Уведомление о невозможности доставки документа";

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }
    }
}
