/*
 * Signs data and checks signatures, each through its own request and result types, all annotated
 * non-null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public interface ISignatureService
    {
        [NotNull]
        SigningResult Sign([NotNull] SigningData data);
        [NotNull]
        SignaturesCheckingResult CheckSignatures([NotNull] SignaturesCheckingData data);
    }
}
