/*
 * Base for turning a received Package into a typed TransactionInfo. Strip creates an instance of
 * the subclass's TransactionInfoType through reflection, passing the package's circulation id,
 * then lets the subclass fill it from the package documents.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal abstract class PackageStripper
    {
        internal PackageStripper(TransactionType transactionType)
        {
            this.transactionType = transactionType;
        }

        internal TransactionInfo Strip(Package package)
        {
            var documentCirculationId = package.DCId;
            // Activator needs a public constructor taking one Guid on that type; otherwise it
            // throws MissingMethodException.
            var transactionInfo = (TransactionInfo)Activator.CreateInstance(TransactionInfoType(), documentCirculationId);
            Initialize(transactionInfo, package);
            return transactionInfo;
        }

        protected abstract Type TransactionInfoType();
        protected abstract void Initialize(TransactionInfo transactionInfo, Package package);

        internal TransactionType TransactionType
        {
            get { return transactionType; }
        }

        protected static PackageDocument FindFirstDocument(Package package, DocumentType documentType)
        {
            // Matches by document type name; the first match wins among duplicates, and null is
            // returned when none matches.
            return package.PackageDocuments
                          .FirstOrDefault(document => document.Type == documentType.Name);
        }

        private readonly TransactionType transactionType;
    }
}
