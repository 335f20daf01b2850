/*
 * Obsolete helper that compresses then encrypts data for the given certificates, or decrypts then
 * decompresses it, with the encryption and compression enums choosing the algorithms; the
 * decryption certificate defaults to null.
 */
using System;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [Obsolete("Use CryptService and ContentCompressor")]
    public interface IDataTransportService
    {
        IDataWithSize CompressAndEncrypt(IDataWithSize data, ExternEncryptionEnum encryption, ExternCompressionEnum compression, Certificate[] certificates);
        IDataWithSize DecryptAndDecompress(IDataWithSize data, ExternEncryptionEnum encryption, ExternCompressionEnum compression, Certificate certificate = null);
    }
}
