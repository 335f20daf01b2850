using System;
using System.IO;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.Tests
{
    /// <summary>
    /// Points the CryptoAPI stand-in at Data/stores, made once with openssl (engine gost): the current
    /// user's MY store holds signer.cer, a self-signed GOST R 34.10-2012 (256) certificate
    /// "CN=Тест Подписант, O=Test" with serial 0102AB, and its key signer.key.
    /// </summary>
    internal static class Stores
    {
        public static Certificate Signer()
        {
            Environment.SetEnvironmentVariable("CRYPTOAPI_STANDIN_DIR", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "stores"));
            return new Certificate(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "stores", "user", "my", "signer.cer")));
        }
    }
}
