/*
 * Sends event reports to the events endpoint as one batch request. Send wraps a single report in
 * an array and delegates to SendBatch, which drops null reports, runs each event through the
 * optional formatter and posts them all together with the context's session.
 */
using System;
using System.Linq;
using log4net;

using Reporting.Api.Client.Http;
using Reporting.Api.Client.Senders.EventFormatters;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.ClientModels.Transport.Events;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
	public class ApiEventReportSender : ApiReportSender<IEventReport>
	{
		private readonly IEventFormatter eventFormatter;

		public ApiEventReportSender(IApiSender apiSender, IEventFormatter eventFormatter, ILog log)
			: base(apiSender, log)
		{
			this.eventFormatter = eventFormatter;
		}

		public override HttpResultState Send(InstanceContext instanceContext, IEventReport report)
		{
			if (report == null)
				throw new ArgumentNullException("report");
			return SendBatch(instanceContext, new[] {report});
		}

		public override HttpResultState SendBatch(InstanceContext instanceContext, IEventReport[] reports)
		{
			if (reports == null)
				throw new ArgumentNullException("reports");
			EnsureValidInstanceContext(instanceContext);
			// AppInstance and SessionInfo are the context's own objects, and LocalReportTimeUtc is
			// the send time, not each event's time. If no formatter is set, or it returns null,
			// the original EventInfo is kept. An empty or all-null array still sends a request
			// with an empty list.
			var request = new SendEventsRequest
			{
				AppInstance = instanceContext.AppInstance,
				SessionInfo = instanceContext.SessionInfo,
				EventsInfo = reports
					.Where(x => x != null)
					.Select(x => eventFormatter?.Format(x.EventInfo) ?? x.EventInfo)
					.ToList(),
				LocalReportTimeUtc = DateTime.UtcNow
			};
			var classNameKey = nameof(ApiEventReportSender);
			log.Info(string.Format("[{0}] Sending events report [InstanceId: {1}, appId: {2}, version: {3}]",
				classNameKey,
				request.AppInstance.InstanceId,
				request.AppInstance.ApplicationId,
				request.AppInstance.Version ?? "<unknown>"));
			var result = apiSender.Send<SendEventsRequest, SendEventsResponse>("events", "send-batch", request);
			log.Info("[ApiEventReportSender] Send result: " + (result.Success ? "success" : "failed"));
			return result;
		}
	}
}
