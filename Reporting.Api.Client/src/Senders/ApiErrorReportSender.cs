/*
 * Sends error reports to the errors endpoint, one request per report. Send checks its inputs,
 * copies the app instance fields and report data into a SendErrorRequest, logs, sends and logs the
 * outcome. SendBatch reuses Send for each report.
 */
using System;
using System.Linq;
using log4net;

using Reporting.Api.Client.Http;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.ClientModels.Transport.Errors;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
	public class ApiErrorReportSender : ApiReportSender<IErrorReport>
	{
		public ApiErrorReportSender(IApiSender apiSender, ILog log)
			: base(apiSender, log)
		{
		}

		public override HttpResultState Send(InstanceContext instanceContext, IErrorReport report)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			EnsureValidInstanceContext(instanceContext);
			// Builds a fresh AppInstanceClientInfo from the context's three fields instead of
			// passing the context's own object.
			var request = new SendErrorRequest
			{
				AppInstance = new AppInstanceClientInfo
				{
					InstanceId = instanceContext.AppInstance.InstanceId,
					ApplicationId = instanceContext.AppInstance.ApplicationId,
					Version = instanceContext.AppInstance.Version
				},
				LogEventInfo = report.LogEventInfo,
				AdditionalInfo = report.AdditionalInfo,
				Exception = report.Exception,
				LocalReportTimeUtc = report.LocalTime,
				TimesOccured = report.TimesOccured
			};
			log.Info(string.Format(
				"[ReportingApiClient] Sending error report [Exception: {0}, instanceId: {1}, appId: {2}, version: {3}]",
				request.Exception?.Type ?? "<unknown>",
				request.AppInstance.InstanceId,
				request.AppInstance.ApplicationId,
				request.AppInstance.Version ?? "<unknown>"));
			var result = apiSender.Send<SendErrorRequest, SendErrorResponse>("errors", "send", request);
			log.Info("[ReportingApiClient] Send result: " + (result.Success ? "success" : "failed"));
			return result;
		}

		public override HttpResultState SendBatch(InstanceContext instanceContext, IErrorReport[] reports)
		{
			if (reports == null)
				throw new ArgumentNullException("reports");
			// ToList forces every report to be sent before First picks a result, so only the first
			// report's result is returned and the rest are discarded. An empty array makes First
			// throw InvalidOperationException, with nothing sent.
			return reports.Select(x => Send(instanceContext, x)).ToList().First();
		}
	}
}
