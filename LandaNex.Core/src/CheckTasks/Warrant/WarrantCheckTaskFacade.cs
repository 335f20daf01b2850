/*
 * Requests warrant information for a dc from the remote check-tasks API and returns the resulting
 * task in the core model. The request is built first by the request creator. Then the dc's account
 * is fetched, a client is obtained for that account, the request is submitted as a warrant task,
 * and the returned DTO is converted.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Warrant
{
    public class WarrantCheckTaskFacade : IWarrantCheckTaskFacade
    {
        public WarrantCheckTaskFacade([NotNull] ICheckRequestCreator checkRequestCreator, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] ICheckTaskDTOToLandaNexCheckTaskConverter checkTaskConverter)
        {
            if(checkRequestCreator == null)
                throw new ArgumentNullException("checkRequestCreator");
            if(landaNexApiClientFactory == null)
                throw new ArgumentNullException("landaNexApiClientFactory");
            if(checkTaskConverter == null)
                throw new ArgumentNullException("checkTaskConverter");
            this.checkRequestCreator = checkRequestCreator;
            this.landaNexApiClientFactory = landaNexApiClientFactory;
            this.checkTaskConverter = checkTaskConverter;
        }

        public LandaNexCheckTask GetFor(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            // Building the request first means that, with the request creator shown, an
            // unsupported dc type throws WrongDCTypeArgumentException before any client is
            // obtained or remote call made.
            CheckRequestDTO warrantCheckRequest = checkRequestCreator.CreateWarrantInfoRequestFor(dc);

            IAccount account = dc.GetAccount();
            ICheckTasksClient checkTasksClient = CreateClientFor(account);
            // The returned task is converted as is and not validated here. Rejecting a non-Success
            // status, error info or a missing result is done by the warrant result validator.
            CheckTaskDTO warrantCheckTaskDTO = checkTasksClient.CreateWarrantTask(account.GetAccountKey(), warrantCheckRequest);
            return checkTaskConverter.Convert(warrantCheckTaskDTO);
        }

        /// <summary>
        /// The client is requested from the factory on every call rather than stored in a field, so
        /// each call uses a client for that dc's own account.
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
