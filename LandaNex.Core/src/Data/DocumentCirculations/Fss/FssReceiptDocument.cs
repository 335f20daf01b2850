/*
 * Receipt document of an FSS circulation, exposed through IFssReceiptDocument, whose content is
 * always typed as HTML. The public constructor takes the circulation, content and creation time,
 * and the private one is marked for NHibernate only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class FssReceiptDocument : Document, IFssReceiptDocument
    {
        public FssReceiptDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private FssReceiptDocument()
        {
        }

        public override string UserType { get { return "Квитанция"; } }

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Html;
        }
    }
}
