/*
 * Turns a provider protocol into its LandaNex form by converting the check result through the
 * injected check result converter, while the formatted content passes through unchanged.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.Formats.ProviderProtocol;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class ProviderProtocolConverter : IProviderProtocolConverter
    {
        public ProviderProtocolConverter([NotNull] ICheckResultConverter checkResultConverter)
        {
            if(checkResultConverter == null)
                throw new ArgumentNullException("checkResultConverter");
            this.checkResultConverter = checkResultConverter;
        }

        public LandaNexProviderProtocol ToLandaNexProviderProtocol(ProviderProtocol providerProtocol)
        {
            if(providerProtocol == null)
                throw new ArgumentNullException("providerProtocol");

            // The constructor takes the converted result first and the content second. Result is
            // handed to the converter as it is, with no null check here.
            return new LandaNexProviderProtocol(checkResultConverter.ToLandaNexCheckResult(providerProtocol.Result),
                                              providerProtocol.FormattedContent);
        }

        private readonly ICheckResultConverter checkResultConverter;
    }
}
