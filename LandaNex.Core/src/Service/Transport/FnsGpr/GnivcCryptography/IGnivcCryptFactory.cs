/*
 * Creates ICrypt instances, one for decryption and one for a user certificate; the interface and
 * both methods are marked obsolete.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    [Obsolete]
    public interface IGnivcCryptFactory
    {
        [Obsolete]
        ICrypt CreateForDecryption();

        [Obsolete]
        ICrypt Create(Certificate userCertificate);
    }
}
