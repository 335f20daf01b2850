/*
 * Check verifies the signatures in data that carries them and returns a non-null
 * SignaturesCheckingResult, which IZipArchiveProvider.Get accepts.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface ISignatureChecker
    {
        [NotNull]
        SignaturesCheckingResult Check([NotNull] LandaNexDocument landaNexDocument, [NotNull] IDataWithSize documentDataWithSignature);
    }
}
