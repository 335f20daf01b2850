/*
 * Declares the package-request circulation's single closed Xml document kind. It also declares
 * PackageRequest, an immutable message carrying the Guid of the package transfer being requested.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageRequest
{
    public class PackageRequestDocumentTypes : DocumentTypes
    {
        public readonly DocumentType Request;

        public PackageRequestDocumentTypes(DCType dcType)
        {
            this.Request = new DocumentType (dcType, "packageRequest", DocumentContentTypes.Xml, isOpen: false);
        }
    }

    public class PackageRequest
    {
        public PackageRequest (Guid packageTransferId)
        {
            this.packageTransferId = packageTransferId;
        }

        public Guid PackageTransferId
        {
            get { return this.packageTransferId; }
        }

        /// <summary>
        /// With no setter, only code that writes the private field directly can give an instance
        /// made here a transfer id.
        /// </summary>
        private PackageRequest () { }

        private Guid packageTransferId;
    }
}
