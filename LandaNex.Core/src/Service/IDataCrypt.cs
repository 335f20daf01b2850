/*
 * Obsolete helper that encrypts data for any number of recipient certificates with a log message,
 * decrypts with one recipient certificate, and verifies signatures, returning a Certificate array.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [Obsolete("Use CryptService and TrustworthySignCryptService")]
    public interface IDataCrypt
    {
        IDataWithSize Encrypt(IData content, string cryptLoggerMessage, params Certificate[] recipientsCertificates);
        IDataWithSize Decrypt(IDataWithSize encryptedContent, Certificate recipientCertificate);

        Certificate[] VerifySignatures(IDataWithSize content, IData signatures);
    }
}
