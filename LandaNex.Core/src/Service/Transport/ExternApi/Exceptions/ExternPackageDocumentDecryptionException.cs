/*
 * Exception for a failure to decrypt one document of an external package. Its message describes
 * the package (dc id and type, transaction id and name) and the document (id and type), and it
 * carries the recipient serials and the cause. Either object may be null, and a NULL marker
 * appears in its place.
 */
using System;
using System.Collections.Generic;
using KE.API.TransportObjects.TransportPackage;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternPackageDocumentDecryptionException : DecryptionException
    {
        public ExternPackageDocumentDecryptionException([CanBeNull] ExternPackage package, ExternPackageDocument packageDocument, List<string> recipientsSerials, Exception innerException)
            : base(CreateErrorMessage(package, packageDocument, recipientsSerials), recipientsSerials, innerException)
        {
        }

        /// <summary>
        /// Builds the two descriptions as delegates and hands them, with the serials, to the base
        /// CreateErrorMessage overload, which assembles the final text.
        /// </summary>
        private static string CreateErrorMessage([CanBeNull] ExternPackage package, ExternPackageDocument packageDocument, List<string> recipientsSerials)
        {
            // For example: Package. dcId: 'X', dcType: 'Y', transactionId: 'Z', transactionType:
            // 'W'. The package's TransactionName supplies the transactionType field.
            Func<string> getPackageInfo =
                () => package != null
                          ? string.Format("Package. dcId: '{0}', dcType: '{1}', transactionId: '{2}', transactionType: '{3}'",
                                          package.DcId, package.DCType, package.TransactionId, package.TransactionName)
                          : "Package. NULL";
            Func<string> getPackageDocumentInfo =
                () => packageDocument != null
                          ? string.Format("PackageDocument. id: '{0}', documentType: '{1}'",
                                          packageDocument.Id, packageDocument.Type)
                          : "PackageDocument. NULL";
            return CreateErrorMessage(getPackageInfo, getPackageDocumentInfo, recipientsSerials);
        }
    }
}
