/*
 * Decides whether a PFR check may run for an account, using the account's opportunities flag and
 * whether the external service URI provider for the account's server has a PFR checker. The first
 * unsupported case throws CheckPfrIsNotSupportedException and sets a static flag. After that,
 * every call on any instance returns false without checking again.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PfrCanCheckDetector : IPfrCanCheckDetector
    {
        public PfrCanCheckDetector([NotNull] IOpportunitiesProvider opportunitiesProvider, [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder ?? throw new ArgumentNullException(nameof(externalServiceUriProviderHolder));
        }

        public bool CanCheck([NotNull] IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            // Nothing here ever clears the flag, so the not-supported exception is raised at most
            // once while the type is loaded. Later calls quietly answer false, even for other
            // accounts.
            if(IsMessageReaded)
                return false;

            var externalServicesUriProvider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);
            if(!opportunitiesProvider.Get(account).LandaNexPFRCanCheck || externalServicesUriProvider.PfrChecker == null)
            {
                IsMessageReaded = true;
                throw new CheckPfrIsNotSupportedException();
            }

            return true;
        }

        /// <summary>
        /// This field is static, so it is shared by all instances and all accounts, not kept per
        /// detector.
        /// </summary>
        private static bool IsMessageReaded;

        private readonly IOpportunitiesProvider opportunitiesProvider;
        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;
    }
}
