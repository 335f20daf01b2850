/*
 * Creates and fetches check tasks through a per-account API client and converts each returned
 * transfer object into the domain check task model. Both operations take the account from the
 * docflow, derive its key, build a client for that account and call the check tasks endpoint with
 * that key. Creation first builds the request from the docflow, so a failure there happens before
 * any remote call. No state is kept between calls beyond the three injected collaborators.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public class CheckTasksFacade : ICheckTasksFacade
    {
        public CheckTasksFacade([NotNull] ICheckRequestCreator checkRequestCreator, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] ICheckTaskDTOToLandaNexCheckTaskConverter checkTaskConverter)
        {
            this.checkRequestCreator = checkRequestCreator ?? throw new ArgumentNullException(nameof(checkRequestCreator));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.checkTaskConverter = checkTaskConverter ?? throw new ArgumentNullException(nameof(checkTaskConverter));
        }

        public LandaNexCheckTask CreateFor(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // The request is built before the account and client are resolved, so an invalid
            // docflow fails without contacting the service.
            var request = checkRequestCreator.CreateFor(dc);
            var account = dc.GetAccount();
            var accountKey = account.GetAccountKey();
            // The account key scopes the call, so the same account supplies both the client and
            // the key.
            var checkTaskDto = CreateClientFor(account).CreateCheckTask(accountKey, request);
            return checkTaskConverter.Convert(checkTaskDto);
        }

        public LandaNexCheckTask GetFor(IDC dc, Guid checkTaskId)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var account = dc.GetAccount();
            var accountKey = account.GetAccountKey();
            var checkTask = CreateClientFor(account).GetCheckTask(accountKey, checkTaskId);
            // The task id is passed through unchanged, and an unknown id surfaces as whatever the
            // client reports.
            return checkTaskConverter.Convert(checkTask);
        }

        /// <summary>
        /// Walks factory, then V1, then CheckTasksClient on every call; no client instance is
        /// cached here.
        /// </summary>
        private ICheckTasksClient CreateClientFor(IAccount account)
        {
            return landaNexApiClientFactory.CreateFor(account).V1.CheckTasksClient;
        }

        private readonly ICheckRequestCreator checkRequestCreator;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly ICheckTaskDTOToLandaNexCheckTaskConverter checkTaskConverter;
    }
}
