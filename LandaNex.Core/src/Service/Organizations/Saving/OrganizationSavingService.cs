/*
 * Fetches an organization through the info provider and stores it with the saver for an account,
 * reporting the outcome as a bool instead of throwing. The two public overloads differ only in how
 * the organization is looked up and how it is labelled in the log. Both delegate to
 * TryGetAndSaveOrganizationInternal, which runs the lookup, then the save, and turns any exception
 * from either step into false. Failures are written to the "Core" logger unless the inner
 * exception is a NotFoundHttpServiceException, which is dropped without logging.
 */
using System;
using JetBrains.Annotations;
using KE.API.AbonentsService.Organizatons;
using LandaNex.Common.Tools.Extensions;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Receiving;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Saving
{
    public class OrganizationSavingService : IOrganizationSavingService
    {
        public OrganizationSavingService(
            [NotNull] IOrganizationSaver organizationSaver,
            [NotNull] IOrganizationInfoProvider organizationInfoProvider)
        {
            if(organizationSaver == null)
                throw new ArgumentNullException("organizationSaver");
            this.organizationSaver = organizationSaver;

            if(organizationInfoProvider == null)
                throw new ArgumentNullException("organizationInfoProvider");
            this.organizationInfoProvider = organizationInfoProvider;
        }

        public bool TryGetAndSaveOrganization(IAccount account, InnKpp organizationInnKpp)
        {
            // Checked here because the lambda runs later inside the try block, where a null would
            // be swallowed and turned into false instead of reaching the caller.
            if(organizationInnKpp == null)
                throw new ArgumentNullException("organizationInnKpp");

            return TryGetAndSaveOrganizationInternal(account,
                service => service.Get(account, organizationInnKpp.Inn, organizationInnKpp.Kpp),
                "InnKpp='" + organizationInnKpp.ToShortString() + "'");
        }

        public bool TryGetAndSaveOrganization(IAccount account, Guid organizationId)
        {
            return TryGetAndSaveOrganizationInternal(account,
                service => service.Get(account, organizationId),
                "OrganizationId='" + organizationId.ToNumericString() + "'");
        }

        /// <summary>
        /// organizationParameter only labels the log entry, e.g. "InnKpp='...'" or
        /// "OrganizationId='...'".
        /// </summary>
        private bool TryGetAndSaveOrganizationInternal(IAccount account,
                                                       Func<IOrganizationInfoProvider, OrganizationInfo> getOrganization,
                                                       string organizationParameter)
        {
            // Thrown before the try block, so a null account reaches the caller; only lookup and
            // save failures become false.
            if(account == null)
                throw new ArgumentNullException("account");
            try
            {
                OrganizationInfo organization = getOrganization(organizationInfoProvider);
                // Save runs only if the lookup returned; an exception from Save also ends in
                // false.
                organizationSaver.Save(account, organization);
                return true;
            }
            catch(Exception ex)
            {
                LogError(ex, account, organizationParameter);
                return false;
            }
        }

        private void LogError(Exception ex, IAccount account, string organizationParameter)
        {
            // Only the inner exception is checked, so a NotFoundHttpServiceException thrown
            // directly is still logged.
            if(ex.InnerException is Service.WebTransport.Http.NotFoundHttpServiceException)
            {
                return;
            }
            string accountId = account.AbonentId.ToNString();
            string userId = account.UserId.ToNString();
            log.Error("Error while try get and save organization. AbonentId='" + accountId + "', UserId='" + userId + "', "
                      + organizationParameter, ex);
        }

        private readonly IOrganizationSaver organizationSaver;
        private readonly IOrganizationInfoProvider organizationInfoProvider;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
