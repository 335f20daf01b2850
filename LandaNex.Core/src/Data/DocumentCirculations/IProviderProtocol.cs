using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    /// <summary>
    /// Протокол, пришедший к нам от поставщика
    /// </summary>
    public interface IProviderProtocol : IDocument
    {
        /// <summary>
        /// The result of a check and the protocol text laid out for display.
        /// </summary>
        LandaNexCheckResult CheckResult { get; }
        string FormattedContent { get; }
    }
}
