/*
 * Version-incompatibility exception whose message names what needs a newer server side, the
 * required minimum version and the provider's actual version.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class ProviderIsTooOldException : VersionsIncompatibilityException
    {
        public ProviderIsTooOldException(string targetRequirer, Version providerVersion, Version minimalProviderVersion)
            : base(GetMessage(targetRequirer, providerVersion, minimalProviderVersion))
        {
        }

        private static string GetMessage(string targetRequirer, Version providerVersion, Version minimalProviderVersion)
        {
            // A version with Major 0 is not printed and a fixed text is shown instead, so 0.9
            // gives that text while 1.200 gives "1.200".
            var actualProviderVersion = providerVersion.Major > 0
                ? providerVersion.ToString()
                : "менее 1.135";
            return GetMessage(targetRequirer, actualProviderVersion, minimalProviderVersion.ToString());
        }

        private static string GetMessage(string targetRequirer, string actualProviderVersion, string minimalProviderVersion)
        {
            // The format puts the minimum at {1} and the actual version at {2}, the reverse of the
            // parameter order.
            return string.Format("{0}, чтобы версия серверной части системы была не ниже {1}. У Вашего спецоператора версия серверной части системы {2}.\nПовторите попытку позже.", targetRequirer, minimalProviderVersion, actualProviderVersion);
        }
    }
}
