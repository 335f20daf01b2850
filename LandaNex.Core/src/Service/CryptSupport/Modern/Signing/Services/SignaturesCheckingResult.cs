/*
 * Outcome of a signature check: failures land in Exception instead of being thrown, and
 * Certificates defaults to an empty array rather than null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SignaturesCheckingResult
    {
        [NotNull]
        public IDataWithSize ContentWithoutSignature { get; set; }

        [CanBeNull]
        public Exception Exception { get; set; }

        [NotNull]
        public Certificate[] Certificates { get; set; } = new Certificate[0];
    }
}
