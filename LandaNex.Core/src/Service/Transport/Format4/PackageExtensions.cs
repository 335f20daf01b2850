/*
 * Extension methods that look up documents and signatures in a Format4 Package. Each lookup copies
 * the package's documents or signatures into a new list and filters it. The Find variants return
 * null or an empty list when nothing matches. The Get variants wrap them and throw
 * PackageDocumentNotFoundException or SignaturesNotFoundException instead, so callers choose
 * between optional and required lookups.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public static class PackageExtensions
    {
        public static byte[] GetPackageDocumentContent(this Package package, string documentType)
        {
            // This goes through the throwing GetPackageDocument, so a missing type raises
            // PackageDocumentNotFoundException before any content is read.
            return package.GetPackageDocument(documentType).Content.TailToArray();
        }

        public static PackageDocument GetPackageDocument(this Package package, Guid documentId)
        {
            var document = package.FindPackageDocument(documentId);
            if (document == null)
                throw new PackageDocumentNotFoundException(package, documentId);

            return document;
        }

        [CanBeNull]
        public static PackageDocument FindPackageDocument(this Package package, Guid documentId)
        {
            // The first document with a matching Id is returned, or null if none matches.
            return new List<PackageDocument>(package.GetDocuments()).Find(documentCur => documentCur.Id == documentId);
        }

        [NotNull]
        public static PackageDocument GetPackageDocument(this Package package, string documentType)
        {
            var document = package.FindPackageDocument(documentType);
            if (document == null)
                throw new PackageDocumentNotFoundException(package, documentType);

            return document;
        }

        [NotNull]
        public static List<PackageDocument> FindPackageDocuments(this Package package, IList<string> documentTypes)
        {
            // Matches keep the package's order. The result is an empty list, never null, when no
            // type matches.
            return new List<PackageDocument>(package.GetDocuments()).FindAll(documentCur => documentTypes.Contains(documentCur.Type));
        }

        [CanBeNull]
        public static PackageDocument FindPackageDocument(this Package package, string documentType)
        {
            // When several documents share the type, the first one in package order is the one
            // returned.
            var packageDocuments = package.FindPackageDocuments(new[] { documentType });
            return packageDocuments.Count > 0 ? packageDocuments[0] : null;
        }

        [NotNull]
        public static IEnumerable<PackageSignature> GetPackageSignatures(this Package package, Guid documentId)
        {
            var packageSignatures = package.FindPackageSignatures(documentId);
            // A document with no signature in the package throws here, so this overload requires
            // at least one signature.
            if (packageSignatures.IsEmpty())
                throw new SignaturesNotFoundException(package, documentId);

            return packageSignatures;
        }

        [NotNull]
        public static IEnumerable<PackageSignature> FindPackageSignatures(this Package package, Guid documentId)
        {
            // The result is matched on the signature's DocumentId and is empty, never null, when
            // nothing matches.
            return new List<PackageSignature>(package.GetSignatures()).FindAll(signature => documentId == signature.DocumentId);
        }
    }
}
