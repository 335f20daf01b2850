/*
 * Marked InstanceIsThreadSafe; makes a non-null ICrypt from either an external CryptographyType or
 * a LandaNexCryptographyType enum.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    [InstanceIsThreadSafe]
    public interface ICryptFactory
    {
        [NotNull]
        ICrypt Create([NotNull] CryptographyType cryptographyType);

        [NotNull]
        ICrypt Create(LandaNexCryptographyType cryptographyType);
    }
}
