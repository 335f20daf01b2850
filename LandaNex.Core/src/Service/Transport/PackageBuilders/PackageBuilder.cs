/*
 * Assembles an outgoing channel Package from a TransactionInfo and routing data. Build sets the
 * local subject as both initial and immediate sender, the provider as immediate recipient and the
 * recipient as final recipient. It then asks the subclass for the transaction type and an optional
 * single document. Finally it picks a cryptography type, which subclasses may override and which
 * defaults to CryptoApi without encryption.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageBuilders
{
    public abstract class PackageBuilder
    {
        /// <summary>
        /// Records which TransactionInfo subclass this builder handles, exposed through
        /// TransactionInfoType.
        /// </summary>
        protected PackageBuilder(Type transactionInfoType)
        {
            this.transactionInfoType = transactionInfoType;
        }

        public Package Build(TransactionInfo transactionInfo, TransportInfo transportInfo)
        {
            var initialSender = transportInfo.Self;
            var immediateSender = transportInfo.Self;
            var immediateRecipient = transportInfo.Provider;
            var finalRecipient = transportInfo.Recipient;

            var packageDocument = PackageDocument(transactionInfo);
            // A null document from the subclass gives a package with zero documents rather than a
            // null array.
            var packageDocuments = packageDocument != null
                                       ? new[] { packageDocument }
                                       : new PackageDocument[0];

            var transactionType = TransactionType(transactionInfo);
            var dcType = transactionType.DCType;
            var documentCirculationId = transactionInfo.DocumentCirculationId;
            var cryptographyType = GetCryptographyType(transactionType, transactionInfo);

            // The Package constructor takes the immediate sender and recipient before the initial
            // and final ones, so the argument order differs from the locals above.
            return new Package(immediateSender,
                               immediateRecipient,
                               initialSender,
                               finalRecipient,
                               dcType.Name,
                               documentCirculationId,
                               transactionType.Name,
                               packageDocuments,
                               cryptographyType.Name);
        }

        protected abstract TransactionType TransactionType(TransactionInfo transactionInfo);
        protected abstract PackageDocument PackageDocument(TransactionInfo transactionInfo);

        internal Type TransactionInfoType
        {
            get { return transactionInfoType; }
        }

        protected virtual CryptographyType GetCryptographyType(TransactionType transactionType, TransactionInfo transactionInfo)
        {
            return CryptographyTypes.CryptoApiWithNoEncryption;
        }

        private readonly Type transactionInfoType;
    }
}
