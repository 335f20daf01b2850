/*
 * Error message document whose content is typed as UTF-8 plain text. Its HasDecryptedContentSent
 * flag has a public setter and starts false, so it records nothing until outside code sets it; the
 * private constructor serves NHibernate only.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRSendErrorDocument : Document, IPFRSendErrorDocument, IHasDecryptedContentSentSign
    {
        public PFRSendErrorDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private PFRSendErrorDocument()
        {
        }

        public override string UserType => "Сообщение об ошибке";
        public bool HasDecryptedContentSent { get; set; }

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.PlainUTF8;
    }
}
