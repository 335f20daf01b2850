/*
 * Accepts a certificate only when its Hash equals one of a fixed list of byte arrays given as hex
 * strings. LicenceSignatureVerifier uses this check by default to restrict which signer it
 * accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicenceFilesCertificateVerifierByCertificateHash
    {
        public bool Verify([NotNull] Certificate certificate)
        {
            if(certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            // The comparison is element by element, so the certificate hash must match one listed
            // entry in both length and content.
            return hashes.Any(hash => EnumerableEqualityComparer.AreEqual(certificate.Hash, hash));
        }

        [NotNull]
        private readonly IEnumerable<byte[]> hashes =
            new[]
            {
                "4CAFABEDA2F1AE25192A75BDEAB9DB613763FB99".HexToArray(),
                "43fbf9016c5564f0f69a39b3551333bd5613815e".HexToArray()
            };
    }
}
