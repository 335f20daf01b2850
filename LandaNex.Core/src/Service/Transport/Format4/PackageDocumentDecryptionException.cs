/*
 * Builds a decryption exception whose message describes the package and package document that
 * failed to decrypt, and passes the recipient serial list on to the base exception.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public class PackageDocumentDecryptionException : DecryptionException
    {
        /// <summary>
        /// Package is marked as optional, and packageDocument is also null-checked when the message
        /// is built, so either can be missing.
        /// </summary>
        public PackageDocumentDecryptionException([CanBeNull] Package package,
                                                  PackageDocument packageDocument,
                                                  List<string> recipientsSerials,
                                                  Exception innerException)
            : base(CreateErrorMessage(package, packageDocument, recipientsSerials), recipientsSerials, innerException)
        {
        }

        private static string CreateErrorMessage([CanBeNull] Package package,
                                                 PackageDocument packageDocument,
                                                 List<string> recipientsSerials)
        {
            // Each lambda checks its argument and yields a fixed NULL description instead of
            // dereferencing it, so the message can still be formed when the package or document is
            // absent.
            Func<string> getBlockDescription = () => package != null ? string.Format("Package. dcId: '{0}', dcType: '{1}', transactionType: '{2}'", package.DCId, package.DCType, package.TransactionType) : "Package. NULL";
            Func<string> getRecordDescription = () => packageDocument != null ? string.Format("PackageDocument. id: '{0}', documentType: '{1}'", packageDocument.Id, packageDocument.Type) : "PackageDocument. NULL";

            return CreateErrorMessage(getBlockDescription, getRecordDescription, recipientsSerials);
        }
    }
}
