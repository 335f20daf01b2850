/*
 * Picks the server name from local settings. It takes the first non-blank entry of the
 * comma-separated ServerAddresses value, trimmed, and falls back to a fixed default name when the
 * setting is blank or has no usable entry.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation;


namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public class DefaultServerNameProvider : IDefaultServerNameProvider
    {
        public DefaultServerNameProvider([NotNull] ILocalInformationProvider localInformationProvider)
        {
            this.localInformationProvider = localInformationProvider ?? throw new ArgumentNullException(nameof(localInformationProvider));
        }

        public string Get()
        {
            LocalInformation localInformation = localInformationProvider.Settings;
            string serverAddresses = localInformation.ServerAddresses;

            if(string.IsNullOrWhiteSpace(serverAddresses))
                return "reports.example";

            // For example, " , a.host , b.host" gives "a.host", and ", ," gives the default.
            return serverAddresses.SplitRemoveEmptyEntries(',').FirstOrDefault(x => !string.IsNullOrWhiteSpace(x))?.Trim() ?? "reports.example";
        }

        private readonly ILocalInformationProvider localInformationProvider;
    }
}
