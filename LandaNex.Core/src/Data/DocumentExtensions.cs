/*
 * Extension helpers on IDocument that turn null into an exception, read content as bytes, data or
 * a stream, find signatures by type, and save content to a file. Every content accessor goes
 * through GetDocumentContent, so each one sees whatever content object the document holds at the
 * moment of the call.
 */
using System;
using System.IO;
using System.Linq;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.Capicom;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// Returns the document unchanged, or throws DocumentNotFoundException naming TDocument
        /// when it is null.
        /// </summary>
        [NotNull]
        public static TDocument Get<TDocument>([CanBeNull] this TDocument document) where TDocument : class, IDocument
        {
            if(document == null)
                throw new DocumentNotFoundException(typeof(TDocument));
            return document;
        }

        public static bool HasContent([NotNull] this IDocument document)
        {
            return document.GetDocumentContent().HasContent;
        }

        /// <summary>
        /// True only for delivery notifications whose parent is a TParent; a null parent fails the
        /// type test.
        /// </summary>
        public static bool IsNotificationFor<TParent>(this IDocument document)
            where TParent : IDocument
        {
            return document is IDeliveryNotificationDocument &&
                   document.ParentDocument is TParent;
        }

        [NotNull]
        [Obsolete("Use GetContentData")]
        public static byte[] GetContent([NotNull] this IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return document.GetDocumentContent().GetContent();
        }

        [NotNull]
        public static IDataWithSize GetContentData([NotNull] this IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return document.GetDocumentContent().GetData();
        }

        /// <summary>
        /// Looks up by the obsolete type's Name through the string overload, then converts the
        /// first match's certificate; null when no signature matches.
        /// </summary>
        [CanBeNull]
        public static Cryptography.Certificate FindSignatureCertificate([NotNull] this IDocument document, SignatureTypeObsolete signatureType)
        {
            var signature = document.FindSignature(signatureType.Name);
            return signature?.Certificate.GetX509Certificate();
        }

        /// <summary>
        /// First signature whose SignatureTypeObsolete equals the given type, or null.
        /// </summary>
        [CanBeNull]
        public static ISignature FindSignature([NotNull] this IDocument document, SignatureType signatureType)
        {
            return document.Signatures.FirstOrDefault(signature => signature.SignatureTypeObsolete.Equals(signatureType));
        }

        /// <summary>
        /// Same match as FindSignature but returns every match in order; an empty array when none
        /// match.
        /// </summary>
        [NotNull]
        public static ISignature[] FindAllSignatures([NotNull] this IDocument document, SignatureType signatureType)
        {
            return document.Signatures.Where(signature => signature.SignatureTypeObsolete.Equals(signatureType)).ToArray();
        }

        /// <summary>
        /// Matches by name with string.Equals, which is ordinal and case-sensitive; a null name
        /// matches nothing.
        /// </summary>
        [CanBeNull]
        public static ISignature FindSignature([NotNull] this IDocument document, string signatureType)
        {
            return document.Signatures.FirstOrDefault(signature => signature.SignatureTypeObsolete.Name.Equals(signatureType));
        }

        /// <summary>
        /// WriteToFile is not called when the content stream is empty; the stream is disposed
        /// either way.
        /// </summary>
        public static void SaveContent([NotNull] this IDocument document, IFile file)
        {
            using(var stream = GetContentStream(document))
            {
                if(stream.Length > 0)
                    stream.WriteToFile(file);
            }
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public static Stream GetContentStream([NotNull] this IDocument document)
        {
            return document.GetDocumentContent().GetData().GetStream();
        }
    }
}
