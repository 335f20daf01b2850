/*
 * Builds the default channel settings for each report type. Events and errors use the same
 * throttler arguments and timeout sequence but differ in the timeouter's second argument, batch
 * size and send delay. GetDefaultChannelConfiguration picks one by report type.
 */
using System;
using Reporting.Api.Client.Senders.ChannelHelpers;
using Reporting.Api.Client.Senders.ChannelThrottlers;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Utils
{
	public static class ChannelConfigurationProvider
	{
		public static ChannelConfiguration GetEventsChannelDefaultConfiguration()
		{
			return new ChannelConfiguration
			{
				Throttler = new LeakyBucketThrottler(500, TimeSpan.FromMinutes(5)),
				ChannelErrorTimeouter = new ChannelErrorTimeouter(new[]
				{
					30,
					30,
					30,
					300,
					300,
					600,
					3600,
					3600*24
				}, 8),
				MaxBatchSize = 100,
				SendDelay = TimeSpan.FromMinutes(15)
			};
		}

		/// <summary>
		/// Errors go out singly unless batchErrorsBeforeSending is true, in which case up to 20 go
		/// per batch, and they wait 5 minutes rather than the events' 15.
		/// </summary>
		public static ChannelConfiguration GetErrorsChannelDefaultConfiguration(bool batchErrorsBeforeSending = false)
		{
			return new ChannelConfiguration
			{
				Throttler = new LeakyBucketThrottler(500, TimeSpan.FromMinutes(5)),
				ChannelErrorTimeouter = new ChannelErrorTimeouter(new[]
				{
					30,
					30,
					30,
					300,
					300,
					600,
					3600,
					3600*24
				}, 10),
				MaxBatchSize = batchErrorsBeforeSending ? 20 : 1,
				SendDelay = TimeSpan.FromMinutes(5)
			};
		}

		public static ChannelConfiguration GetDefaultChannelConfiguration(ReportTypes reportType, bool batchErrorsBeforeSending = false)
		{
			switch (reportType)
			{
				case ReportTypes.Error:
					return GetErrorsChannelDefaultConfiguration(batchErrorsBeforeSending);
				case ReportTypes.Event:
					return GetEventsChannelDefaultConfiguration();
			}

			// Reached for any report type other than Error and Event; here the timeout sequence is
			// shorter and batchErrorsBeforeSending has no effect.
			return new ChannelConfiguration
			{
				Throttler = new LeakyBucketThrottler(500, TimeSpan.FromMinutes(5)),
				ChannelErrorTimeouter = new ChannelErrorTimeouter(new[]
				{
					30,
					30,
					30,
					300,
					300
				}, 5),
				MaxBatchSize = 100,
				SendDelay = TimeSpan.FromMinutes(15)
			};
		}
	}
}
