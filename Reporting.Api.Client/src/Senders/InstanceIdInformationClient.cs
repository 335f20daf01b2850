/*
 * Sends an app instance's id information to the API's "instances"/"update" method. The current
 * context comes from the context provider and must name a non-empty instance and application.
 * Every listed account must have non-empty abonent and user ids. Only after these checks is the
 * request built with the context's InstanceId and sent through the API sender. A failed response
 * is only logged, while failed checks throw to the caller.
 */
using System;
using log4net;
using Reporting.Api.Client.Exceptions;
using Reporting.Api.Client.Http;
using Reporting.Api.Models.Account;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.ClientModels.Transport.Instances;

namespace Reporting.Api.Client.Senders
{
    public class InstanceIdInformationClient : IInstanceIdInformationClient
    {
        private readonly IApiSender apiSender;
        private readonly IInstanceContextProvider instanceContextProvider;
        private readonly ILog log;

        public InstanceIdInformationClient(
            IApiSender apiSender,
            IInstanceContextProvider instanceContextProvider,
            ILog log)
        {
            this.apiSender = apiSender ?? throw new ArgumentNullException(nameof(apiSender));
            this.instanceContextProvider = instanceContextProvider ?? throw new ArgumentNullException(nameof(instanceContextProvider));
            this.log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public void UpdateInstanceIdInfo(InstanceIdInfo info)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            // The context is fetched again on each call rather than stored.
            var context = instanceContextProvider.GetInstanceContext();
            EnsureValidInstanceContext(context);
            // Both checks run before anything is logged or sent, so one bad account stops the
            // whole update.
            EnsureValidInstanceIdInformation(info);

            var request = new UpdateInstanceInfoRequest
                          {
                              InstanceIdInfo = info,
                              InstanceId = context.AppInstance.InstanceId
                          };

            log.Info($"[ReportingApiClient] Syncing InstanceIdInfo [instanceId: {request.InstanceId}]");
            var response = apiSender.Send<UpdateInstanceInfoRequest, UpdateInstanceInfoResponse>("instances", "update", request);
            // response is read without a null check, so the API sender must return a result
            // object.
            log.Info("[ReportingApiClient] Send result: " + (response.Success ? "success" : "failed"));
        }

        private static void EnsureValidInstanceIdInformation(InstanceIdInfo info)
        {
            // A null Accounts list is allowed and skips the check, but a null entry in the list
            // throws.
            if (info.Accounts != null)
                foreach (var accountInfo in info.Accounts)
                    EnsureValidAccountInfo(accountInfo);
        }

        private static void EnsureValidInstanceContext(InstanceContext instanceContext)
        {
            // Same rule as the report senders' check: a null context or AppInstance, or an empty
            // InstanceId or ApplicationId, throws InvalidInstanceContextException.
            if (instanceContext?.AppInstance == null || instanceContext.AppInstance.InstanceId == Guid.Empty ||
                                                        instanceContext.AppInstance.ApplicationId == Guid.Empty)
                throw new InvalidInstanceContextException(instanceContext);
        }

        private static void EnsureValidAccountInfo(AccountInfo accountInfo)
        {
            if (accountInfo == null)
                throw new ArgumentNullException(nameof(accountInfo));
            // Either id being Guid.Empty rejects the whole info with the same generic message,
            // without saying which id was empty.
            if (accountInfo.KeAbonentId == Guid.Empty || accountInfo.KeUserId == Guid.Empty)
                throw new ArgumentException("Wrong AccountInfo");
        }
    }
}
