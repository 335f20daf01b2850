/*
 * Asks the API for a new instance id. CreateInstanceId sends a create request with the application
 * id and the current UTC time to the instances endpoint, then returns the instance id from the
 * response, logging before and after the call.
 */
using System;
using log4net;

using Reporting.Api.Client.Senders;
using Reporting.Api.Models.ClientModels.Transport.Instances;

namespace Reporting.Api.Client
{
	public class ReportingInstanceIdClient : IReportingInstanceIdClient
	{
		private readonly IApiSender apiSender;
		private readonly ILog log;

		public ReportingInstanceIdClient(IApiSender sender, ILog log)
		{
			apiSender = sender ?? throw new ArgumentNullException("sender");
			this.log = log ?? throw new ArgumentNullException("log");
		}

		public Guid CreateInstanceId(Guid appId)
		{
			var CreateInstanceRequest = new CreateInstanceRequest
			{
				ApplicationId = appId,
				SystemInfo = null,
				LocalDateTimeUtc = DateTime.UtcNow,
			};
			log.Info(string.Format("[ReportingApiClient] Get instanceId [appId: {0}]", appId));
			// Nothing is caught here, so whatever GetValue does on a failed send decides what the
			// caller sees.
			var instanceId = apiSender.Send<CreateInstanceRequest, CreateInstanceResponse>("instances", "create", CreateInstanceRequest)
				.GetValue().Instance.InstanceId;
			log.Info(string.Format("[ReportingApiClient] Obtained instanceId: {0}", instanceId));
			return instanceId;
		}
	}
}
