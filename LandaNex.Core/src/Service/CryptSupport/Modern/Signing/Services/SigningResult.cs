/*
 * Signing output; Type tells whether Content is a detached signature or content with the signature
 * embedded.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SigningResult
    {
        public SigningResultType Type { get; set; }

        [NotNull]
        public IDataWithSize Content { get; set; }
    }
}
