/*
 * Turns a received package-transfer log into a PackageTransferLogTransactionInfo. Strip supplies
 * the info object with the circulation id, and Initialize deserializes the first Log document as a
 * PackageTransfersLog and stores its PackageTransfers array as is.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class PackageTransferLogPackageStripper : PackageStripper
    {
        internal PackageTransferLogPackageStripper()
            : base(transactionTypes.Log)
        {
        }

        protected override Type TransactionInfoType()
        {
            return typeof(PackageTransferLogTransactionInfo);
        }

        protected override void Initialize(TransactionInfo transactionInfo, Package package)
        {
            var packageTransferLogTransactionInfo = (PackageTransferLogTransactionInfo)transactionInfo;
            // A Log document must be present, because FindFirstDocument returns null when none
            // matches and its ContentBytes are read at once.
            var packageTransferLog = LoggableDCSerializer.Deserialize<PackageTransfersLog>(
                FindFirstDocument(package, documentTypes.Log).ContentBytes);

            packageTransferLogTransactionInfo.Initialize(packageTransferLog.PackageTransfers);
        }

        private static readonly PackageTransfersLogTransactionTypes transactionTypes = DCTypes.PackageTransfersLog.TransactionTypes;
        private static readonly PackageTransfersLogDocumentTypes documentTypes = DCTypes.PackageTransfersLog.DocumentTypes;
    }
}
