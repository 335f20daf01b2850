/*
 * Holds, for a document to print, its Id and the moment its content expires; properties have
 * private setters, so values change only through the constructor or NHibernate.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting
{
    public class DocumentToPrintDriveInformation
    {
        [OnlyForNHibernate]
        private DocumentToPrintDriveInformation()
        {
        }

        public DocumentToPrintDriveInformation([NotNull] IDocument document, TimeSpan contentTtl)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            Id = Guid.NewGuid();
            DocumentId = document.Id;
            // Local clock time plus the lifetime, e.g. 10:00 plus a two-hour TimeSpan gives 12:00.
            ExpirationDateTime = DateTime.Now + contentTtl;
        }

        public Guid Id { get; private set; }
        public Guid DocumentId { get; private set; }
        public DateTime ExpirationDateTime { get; private set; }
    }
}
