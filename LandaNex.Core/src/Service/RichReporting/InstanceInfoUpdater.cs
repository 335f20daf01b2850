/*
 * Tells the reporting API which local accounts belong to this instance. Update fetches accounts
 * through the account utility and keeps only those whose account key has both an abonent id and a
 * user id set. It maps each of those to an AccountInfo and sends the whole array in one
 * UpdateInstanceIdInfo call. A failure to read accounts is logged as a warning and treated as
 * having no accounts, so an empty array is still sent. Errors from the API call itself reach the
 * caller.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using log4net;
using Reporting.Api.Client;
using Reporting.Api.Models.Account;
using Reporting.Api.Models.ClientModels;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class InstanceInfoUpdater : IInstanceInfoUpdater
    {
        private static readonly ILog logger = LogManager.GetLogger("RichReportingClient");
        private readonly IAccountUtility accountUtility;

        public InstanceInfoUpdater([NotNull] IAccountUtility accountUtility)
        {
            this.accountUtility = accountUtility ?? throw new ArgumentNullException(nameof(accountUtility));
        }

        public void Update(ReportingApiClient reportingApiClient)
        {
            if (reportingApiClient == null)
                throw new ArgumentNullException(nameof(reportingApiClient));

            // Keys with an empty AbonentId or UserId are dropped. For example, if one of three
            // accounts has UserId == Guid.Empty, two AccountInfo entries are sent. PortalUserId is
            // copied unchecked.
            var accounts = TryGetAccounts()
                .Select(account => account.GetAccountKey())
                .Where(key => key.AbonentId != Guid.Empty)
                .Where(key => key.UserId != Guid.Empty)
                .Select(key => new AccountInfo
                {
                    PortalUserId = key.PortalUserId,
                    KeAbonentId = key.AbonentId,
                    KeUserId = key.UserId,
                })
                .ToArray();
            reportingApiClient.InstanceIdInformationClient.UpdateInstanceIdInfo(new InstanceIdInfo {Accounts = accounts});
        }

        /// <summary>
        /// Returns an empty array instead of throwing, so a database error does not stop Update.
        /// </summary>
        private IAccount[] TryGetAccounts()
        {
            try
            {
                return accountUtility.GetAccounts();
            }
            catch (Exception error)
            {
                logger.Warn("Error while trying to get accounts from DB", error);
                return Array.Empty<IAccount>();
            }
        }
    }
}
