/*
 * Builds message texts for saving failures, with one method per failure class: 404, 5XX, any other
 * status, decryption errors and unknown errors.
 */
using JetBrains.Annotations;

using static TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentContentDecryptor;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public interface IDocflowSavingExceptionMessageFactory
    {
        [NotNull]
        string CreateFor404Exception();

        [NotNull]
        string CreateFor5XXException();

        [NotNull]
        string CreateForXXXException();

        /// <summary>
        /// Only the decryption case receives the exception, so only that message can reflect
        /// details of the error.
        /// </summary>
        [NotNull]
        string CreateForDecryptionException([NotNull] DecryptionException exception);

        [NotNull]
        string CreateForUnknownException();
    }
}
