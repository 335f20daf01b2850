/*
 * Builds and holds the error and event report channels of a reporting client, creating each one
 * lazily on first access from a configuration stored for its report type. Configure calls must
 * come before a channel's first access, because that access reads the configuration once and any
 * later configure call for the type throws. Both channels and the instance-id information client
 * share the one apiSender and the one InstanceContextProvider built in the constructor. The errors
 * channel picks its aggregator from batchErrorsBeforeSending, and Dispose disposes only the
 * channels already created.
 */
using System;
using System.Collections.Generic;
using Reporting.Api.Client.Senders;
using Reporting.Api.Client.Senders.ChannelAggregators;
using Reporting.Api.Client.Senders.ChannelQueue;
using Reporting.Api.Client.Senders.EventFormatters;
using Reporting.Api.Client.Utils;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;
using log4net;

namespace Reporting.Api.Client
{
    /// <remarks> This class is thread-safe </remarks>
    public class ReportingApiClient : IReportingApiClient, IHasApiUri
    {
        public ReportingApiClient(IApiSender apiSender, InstanceContext instanceContext, IInstanceIdStorage instanceIdStorage, IEventFormatter eventFormatter, ILog log)
        {
            if (apiSender == null)
                throw new ArgumentNullException(nameof(apiSender));
            if (instanceContext == null)
                throw new ArgumentNullException(nameof(instanceContext));
            if (log == null)
                throw new ArgumentNullException(nameof(log));
            this.apiSender = apiSender;
            this.eventFormatter = eventFormatter;
            this.log = log;
            // A null storage is replaced with a stub, so InstanceContextProvider always receives a
            // storage object.
            instanceIdStorage = instanceIdStorage ?? new InstanceIdStorageStub();
            // Built once and handed to both channels and to the information client, so they all
            // share one instance context.
            instanceContextProvider = new InstanceContextProvider(
                instanceContext,
                instanceIdStorage,
                new ReportingInstanceIdClient(apiSender, log)
            );
        }

        public Uri ApiUri
        {
            get => apiSender.ApiUri;
            // Writes straight through to the shared sender, so the new URI applies to every
            // channel and client that uses it.
            set => apiSender.ApiUri = value;
        }

        /// <summary>
        /// Do NOT change these values if application is running
        /// </summary>
        [Obsolete("Use methods ConfigureErrorsChannel / ConfigureEventsChannel instead")]
        public ReportingApiClient ConfigureChannel(ReportTypes reportType, TimeSpan sendDelay, int batchSize, IThrottler throttler, IChannelErrorTimeouter channelErrorTimeouter, int queueSize = 1000)
        {
            // Maps the separate arguments onto a ChannelConfiguration and defers to the general
            // overload, so the same already-created check applies.
            return ConfigureChannel(reportType, new ChannelConfiguration
            {
                SendDelay = sendDelay,
                MaxBatchSize = batchSize,
                Throttler = throttler,
                ChannelErrorTimeouter = channelErrorTimeouter
            });
        }


        public ReportingApiClient ConfigureErrorsChannel(ChannelConfiguration channelConfiguration, bool batchErrorsBeforeSending = false)
        {
            // Kept on the instance because the ErrorsChannel getter reads it later to choose the
            // aggregator; it also selects which default configuration is used when none is passed.
            this.batchErrorsBeforeSending = batchErrorsBeforeSending;

            return ConfigureChannel(ReportTypes.Error,
                channelConfiguration ?? ChannelConfigurationProvider.GetErrorsChannelDefaultConfiguration(batchErrorsBeforeSending));
        }

        public ReportingApiClient ConfigureEventsChannel(ChannelConfiguration channelConfiguration)
        {
            return ConfigureChannel(ReportTypes.Event,
                channelConfiguration ?? ChannelConfigurationProvider.GetEventsChannelDefaultConfiguration());
        }

        public ReportingApiClient ConfigureChannel(ReportTypes reportType, ChannelConfiguration channelConfiguration)
        {
            // A channel reads its configuration only when it is created, so a configuration stored
            // afterwards would never be used; throwing makes that visible.
            if (IsChannelCreated(reportType))
                throw new ArgumentException("Can not configure channel that was already created.");
            // Overwrites any configuration stored earlier for the same type; a null argument falls
            // back to the default for that type.
            channelConfigurations[reportType] = channelConfiguration ??
                                                ChannelConfigurationProvider.GetDefaultChannelConfiguration(reportType, batchErrorsBeforeSending);
            return this;
        }

        private bool IsChannelCreated(ReportTypes reportType)
        {
            switch (reportType)
            {
                case ReportTypes.Error:
                    return errorsChannel != null;
                case ReportTypes.Event:
                    return eventsChannel != null;
                // Any value other than Error or Event throws here, so ConfigureChannel accepts
                // only those two types.
                default:
                    throw new ArgumentException("Unknown report type");
            }
        }

        public IChannel<IErrorReport> ErrorsChannel
        {
            get
            {
                // Double-checked locking: the unlocked test skips the lock once the channel
                // exists, and the second test under the lock keeps two racing threads from each
                // building a channel.
                if (errorsChannel == null)
                {
                    lock (errorsChannelLock)
                    {
                        if (errorsChannel == null)
                        {
                            var channelConfiguration = GetConfiguration(ReportTypes.Error);
                            var apiErrorReportSender = new ApiErrorReportSender(apiSender, log);
                            IReportsAggregator<IErrorReport> aggregator;
                            // With batching on, errors are grouped by a batching aggregator that
                            // is limited both by MaxBatchSize and by a fixed 30-minute timeout;
                            // otherwise they are grouped by batch size alone.
                            if (batchErrorsBeforeSending)
                                aggregator = new ErrorsBatchingReportsAggregator(channelConfiguration.MaxBatchSize, TimeSpan.FromMinutes(30)); //it's a default timeout.
                            else
                                aggregator = new BatchSizeReportsAggregator<IErrorReport>(channelConfiguration.MaxBatchSize);
                            var channelQueue = new ChannelQueue<IErrorReport>(channelConfiguration.Throttler, log);
                            errorsChannel = new Channel<IErrorReport>(aggregator, channelQueue, apiErrorReportSender, instanceContextProvider, channelConfiguration, log);
                        }
                    }
                }
                return errorsChannel;
            }
        }

        public IChannel<IEventReport> EventsChannel
        {
            get
            {
                if (eventsChannel == null)
                {
                    lock (eventsChannelLock)
                    {
                        if (eventsChannel == null)
                        {
                            var channelConfiguration = GetConfiguration(ReportTypes.Event);
                            // The formatter passed to the constructor is used only by this event
                            // sender; the events aggregator is always size-based.
                            var apiEventReportSender = new ApiEventReportSender(apiSender, eventFormatter, log);
                            var aggregator = new BatchSizeReportsAggregator<IEventReport>(channelConfiguration.MaxBatchSize);
                            var channelQueue = new ChannelQueue<IEventReport>(channelConfiguration.Throttler, log);
                            eventsChannel = new Channel<IEventReport>(aggregator, channelQueue, apiEventReportSender, instanceContextProvider, channelConfiguration, log);
                        }
                    }
                }
                return eventsChannel;
            }
        }

        public IInstanceIdInformationClient InstanceIdInformationClient
        {
            get
            {
                if (instanceIdInformationClient == null)
                {
                    lock (instanceIdInformationClientLock)
                    {
                        if (instanceIdInformationClient == null)
                        {
                            // Created lazily with the same double-checked lock, sharing the sender
                            // and the context provider with the channels.
                            instanceIdInformationClient = new InstanceIdInformationClient(apiSender, instanceContextProvider, log);
                        }
                    }
                }
                return instanceIdInformationClient;
            }
        }

        private ChannelConfiguration GetConfiguration(ReportTypes reportType)
        {
            if (channelConfigurations.TryGetValue(reportType, out var configuration))
                return configuration;
            // Reached only for a type that was never configured; passing false matches
            // batchErrorsBeforeSending, because only ConfigureErrorsChannel sets that flag and it
            // always stores a configuration.
            return ChannelConfigurationProvider.GetDefaultChannelConfiguration(reportType, false);
        }

        /// <summary>
        /// Finalize all data that exists at the moment. Then dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // The flag turns a second Dispose call, or the finalizer after Dispose, into a no-op.
            if (disposed)
                return;
            disposed = true;

            // Null-conditional calls skip channels that were never accessed, so disposing never
            // creates a channel.
            eventsChannel?.Dispose();
            errorsChannel?.Dispose();
        }

        ~ReportingApiClient()
        {
            // Runs the same disposal path when Dispose was not called before collection.
            Dispose(false);
        }

        private readonly IApiSender apiSender;
        private bool batchErrorsBeforeSending;
        private InstanceContextProvider instanceContextProvider;
        private readonly IEventFormatter eventFormatter;
        private readonly ILog log;
        private readonly object errorsChannelLock = new object();
        private readonly object eventsChannelLock = new object();
        /// <summary>
        /// Volatile so that a thread taking the unlocked path in the getter sees the reference
        /// published under the lock.
        /// </summary>
        private volatile IChannel<IErrorReport> errorsChannel;
        private volatile IChannel<IEventReport> eventsChannel;
        private readonly object instanceIdInformationClientLock = new object();
        private volatile IInstanceIdInformationClient instanceIdInformationClient;
        private bool disposed;
        /// <summary>
        /// Holds the configurations stored before channel creation; each channel reads its entry
        /// once, when it is built.
        /// </summary>
        private readonly Dictionary<ReportTypes, ChannelConfiguration> channelConfigurations = new Dictionary<ReportTypes, ChannelConfiguration>();
    }
}
