/*
 * Chooses the bytes that hold the FSS receipt archive after a signature check. Normally the
 * content with the signature removed is the archive itself. When the check reported
 * EmptyAsnContainerSignatureException, IZipBytesFinder searches for the zip inside that content
 * instead, and finding none throws.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools
{
    public class ZipArchiveProvider : IZipArchiveProvider
    {
        public ZipArchiveProvider([NotNull] IZipBytesFinder zipBytesFinder)
        {
            this.zipBytesFinder = zipBytesFinder ?? throw new ArgumentNullException("zipBytesFinder");
        }

        public IDataWithSize Get(SignaturesCheckingResult signaturesCheckingResult)
        {
            if (signaturesCheckingResult == null) throw new ArgumentNullException("signaturesCheckingResult");

            if (signaturesCheckingResult.Exception is EmptyAsnContainerSignatureException)
            {
                var zipArchive = zipBytesFinder.FindIn(signaturesCheckingResult.ContentWithoutSignature);

                if (zipArchive == null)
                    throw new ApplicationException("Не удалось найти архив с квитанцией ФСС");

                return zipArchive;
            }

            // Any other outcome, including a null or different exception on the result, passes the
            // unsigned content through unchanged.
            return signaturesCheckingResult.ContentWithoutSignature;
        }

        private readonly IZipBytesFinder zipBytesFinder;
    }
}
