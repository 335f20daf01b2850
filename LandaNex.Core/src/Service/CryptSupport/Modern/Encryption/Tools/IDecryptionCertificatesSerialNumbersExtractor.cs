/*
 * Reads certificate serial numbers from sized content as strings; the array is annotated non-null,
 * so finding none means an empty array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public interface IDecryptionCertificatesSerialNumbersExtractor
    {
        [NotNull]
        string[] ExtractFrom([NotNull] IDataWithSize content);
    }
}
