/*
 * Base class for typed report senders. It holds the API sender and the logger for subclasses,
 * rejecting null for either, and leaves single and batch sending to them. It also gives them a
 * shared static check of the instance context.
 */
using System;
using log4net;
using Reporting.Api.Client.Exceptions;
using Reporting.Api.Client.Http;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
    public abstract class ApiReportSender<TReport> : IApiReportSender<TReport>
        where TReport : class, IReport
    {
        protected readonly IApiSender apiSender;
        protected readonly ILog log;

        public abstract HttpResultState Send(InstanceContext InstanceContext, TReport report);
        public abstract HttpResultState SendBatch(InstanceContext InstanceContext, TReport[] reports);

        protected ApiReportSender(IApiSender apiSender, ILog log)
        {
            if (apiSender == null)
                throw new ArgumentNullException("apiSender");
            if (log == null)
                throw new ArgumentNullException("log");
            this.log = log;
            this.apiSender = apiSender;
        }

        /// <summary>
        /// Throws InvalidInstanceContextException when the context or its AppInstance is null, or
        /// when InstanceId or ApplicationId is Guid.Empty; a context that passes has both ids set.
        /// </summary>
        protected static void EnsureValidInstanceContext(InstanceContext instanceContext)
        {
            if (instanceContext?.AppInstance == null || instanceContext.AppInstance.InstanceId == Guid.Empty ||
                                                        instanceContext.AppInstance.ApplicationId == Guid.Empty)
                throw new InvalidInstanceContextException(instanceContext);
        }
    }
}
