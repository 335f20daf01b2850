/*
 * Packs data with the given compression and encryption, using optional certificates that default
 * to null. One method returns the packed data, the other returns it as an ExternDocumentContent.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternDocumentContentPacker
    {
        IDataWithSize GetPackedContent([NotNull] IDataWithSize data, ExternCompressionEnum compression, ExternEncryptionEnum encryption, Certificate[] certificates = null);
        ExternDocumentContent GetExternDocumentContent([NotNull] IDataWithSize data, ExternCompressionEnum compression, ExternEncryptionEnum encryption, Certificate[] certificates = null);
    }
}
