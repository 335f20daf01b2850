/*
 * Letter circulation document of an unrecognised kind. It keeps the content type it is given and
 * the transaction type string it arrived with, and shows the same fixed text as both its user type
 * and its description.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterUnknownDocument : DocumentWithAssignedContentType
    {
        public LetterUnknownDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent,
                                     ContentType contentType, [NotNull] string transactionType,
                                     DateTime creationTime)
            : base(dc, documentContent, contentType,
                   creationTime)
        {
            // Only null is rejected; an empty transaction type is kept as is.
            if(transactionType == null)
                throw new ArgumentNullException("transactionType");
            TransactionType = transactionType;
        }

        [OnlyForNHibernate]
        private LetterUnknownDocument()
        {
        }

        public override string UserType
        {
            get { return "Документ"; }
        }

        public override string Description
        {
            get { return "Документ"; }
        }

        [NotNull]
        public string TransactionType { get; private set; }
    }
}
