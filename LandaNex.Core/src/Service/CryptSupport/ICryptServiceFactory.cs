using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    /// <summary>
    /// Creates crypt services for a document circulation or by streaming preference.
    /// </summary>
    public interface ICryptServiceFactory
    {
        [NotNull]
        ICryptService Create([NotNull] IDC dc);

        /// <summary>
        /// The flag only asks for streaming where it can be used.
        /// </summary>
        [NotNull]
        ICryptService Create(bool tryUseStreaming);
    }
}
