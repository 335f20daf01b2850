/*
 * Scans an account's printed-form orders that are executing or completed and asks the
 * printed-forms service for each order's print result. A LoadPrintedFormJob is queued for every
 * order whose result is no longer Executing. Failures are logged and swallowed at two levels: a
 * failed order query yields no orders, and a failure on one order does not stop the others.
 */
using System;
using System.Linq;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class AddLoadPrintedFormJobsTaskImpl : IAddLoadPrintedFormJobsTaskImpl
	{
	    public AddLoadPrintedFormJobsTaskImpl(IPrintedFormsClientFactory printClientFactory, IPrintedFormOrderManager orderManager, IJobQueueEditor jobQueueEditor)
		{
		    this.printClientFactory = printClientFactory;
		    this.orderManager = orderManager;
		    this.jobQueueEditor = jobQueueEditor;
		}

		public void Execute(IAccount account)
		{
			TryGetOrders(account)
				.ForEach(TryAddLoadJob);
		}

		private System.Collections.Generic.IEnumerable<PrintedFormOrder> TryGetOrders(IAccount account)
		{
			try
			{
				return orderManager.GetExecutingAndCompleted(account);
			}
			catch (Exception e)
			{
				log.Error(e);
				return Enumerable.Empty<PrintedFormOrder>();
			}
		}

		private void TryAddLoadJob(PrintedFormOrder order)
		{
			try
			{
				var printResult = RequestPrintResult(order);
				// An order still executing at the service gets no load job on this pass.
				if (printResult.Status == PrintStatus.Executing)
					return;
				jobQueueEditor.AddJob(new LoadPrintedFormJob(order.Id, order.DC.Id, order.ParentDocumentId, order.Account, printResult));
			}
			catch (Exception e)
			{
				log.Error(e);
			}
		}

		private PrintResult RequestPrintResult(PrintedFormOrder order)
		{
			// The client is built for the order's own account, not for the account passed to
			// Execute.
			var client = printClientFactory.Create(order.Account);
			return client.GetPrintResult(order.TaskId);
		}

	    private readonly IPrintedFormsClientFactory printClientFactory;
		private readonly IPrintedFormOrderManager orderManager;
		private readonly IJobQueueEditor jobQueueEditor;

		private static readonly ILog log = LogManager.GetLogger("");
	}
}
