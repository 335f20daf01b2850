/*
 * Turns a received Error package into an ErrorTransactionInfo. The base Strip creates the info
 * object of the declared type with the package's circulation id, then Initialize deserializes the
 * first Error document and stores its description.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Error;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class ErrorPackageStripper : PackageStripper
    {
        public ErrorPackageStripper()
            : base(errorTransactionTypes.Error)
        {
        }

        protected override Type TransactionInfoType()
        {
            return typeof(ErrorTransactionInfo);
        }

        protected override void Initialize(TransactionInfo transactionInfo, Package package)
        {
            var errorTransactionInfo = (ErrorTransactionInfo)transactionInfo;
            // FindFirstDocument returns null when no Error document is present, so the package
            // must carry one; the fully qualified name selects the Error class explicitly.
            var error = LoggableDCSerializer.Deserialize<global::TelnoVik.GARLENOR.DocumentCirculationsDescription.Error.Error>(
                FindFirstDocument(package, errorDocumentTypes.Error).ContentBytes);
            errorTransactionInfo.Initialize(error.Description);
        }

        private static readonly ErrorTransactionTypes errorTransactionTypes = DCTypes.Error.TransactionTypes;
        private static readonly ErrorDocumentTypes errorDocumentTypes = DCTypes.Error.DocumentTypes;
    }
}
