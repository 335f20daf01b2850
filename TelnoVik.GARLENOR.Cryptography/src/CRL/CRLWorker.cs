/*
 * Static helpers for revocation work: import CRL bytes into a Store opened read-write with "user"
 * and "my", list the CRLs that Store returns, and build an X509Chain for a DER certificate. The
 * chain checks revocation for the end certificate only, in offline mode.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CRL
{
    public class CRLWorker
    {
        /// <summary>
        /// Offline mode checks revocation only against data already available locally, without
        /// network fetches, and EndCertificateOnly skips revocation checks for the issuers.
        /// </summary>
        public static X509Chain CheckCertificateAganistCRL(byte[] derCertificateData, out bool certificateIsValid)
        {
            // https://msdn.microsoft.com/ru-ru/library/system.security.cryptography.x509certificates.x509chainpolicy(v=vs.110).aspx
            var chainPolicy = new X509ChainPolicy
                {
                    RevocationFlag = X509RevocationFlag.EndCertificateOnly,
                    RevocationMode = X509RevocationMode.Offline,
                    VerificationFlags = X509VerificationFlags.NoFlag,
                    VerificationTime = DateTime.UtcNow
                };
            // false selects the current user context, not the machine context.
            var chain = new X509Chain(false)
                {
                    ChainPolicy = chainPolicy
                };
            // Build returns false on any chain error, including revocation; the returned chain's
            // ChainStatus says why.
            certificateIsValid = chain.Build(new X509Certificate2(derCertificateData));
            return chain;
        }

        public static void ImportCRL(byte[] crlContent)
        {
            using(var store = new Store("user", "my", Store.AccessMode.ReadWrite))
            {
                store.ImportCRL(crlContent);
            }
        }

        public static DisposableList<CRLData> GetCRLs()
        {
            // The caller owns the returned list and must dispose it to free the handle of each
            // CRLData.
            var result = new DisposableList<CRLData>();
            using(var strorage = new Store("user", "my"))
            {
                result.AddRange(strorage.GetCRLs());
            }
            return result;
        }
    }
}
