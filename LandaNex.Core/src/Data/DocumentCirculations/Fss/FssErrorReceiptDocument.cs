/*
 * Processing-protocol document of an FSS circulation, exposed through IFssErrorReceiptDocument,
 * whose content is always treated as UTF-8 plain text. The public constructor needs a circulation
 * and content; the private one is marked for NHibernate only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class FssErrorReceiptDocument : Document, IFssErrorReceiptDocument
    {
        public FssErrorReceiptDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private FssErrorReceiptDocument()
        {
        }

        public override string UserType { get { return "Протокол обработки отчета"; } }

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.PlainUTF8;
        }
    }
}
