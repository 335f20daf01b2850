/*
 * Builds a ready-to-use rich reporting API client. Create resolves the service URI, builds an
 * ApiSender with the configured timeout, and builds the client with the API key, the core version,
 * a shared session and the instance id storage. It then configures the error and event channels
 * and pushes instance info. If any step throws, Create logs a warning and returns a
 * ReportingApiClientStub instead. ReportingApiClientHolder relies on that stub to retry creation
 * later.
 */
using System;
using KE.API.ApiKeyProviders;
using KE.API.RichReporting;
using log4net;
using Reporting.Api.Client;
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Info;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    /// <inheritdoc />
    public class ReportingApiClientFactory : IReportingApiClientFactory
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="reportingApiHttpSenderFactory">Фабрика http-отправителя ответов.</param>
        /// <param name="settingsProvider">Провайдер настроек.</param>
        /// <param name="apiKeyProvider">Провайдер ключа Api.</param>
        /// <param name="instanceIdStorage">Хранилище информации об инстансе.</param>
        /// <param name="reportingApiClientConfigurationProvider">Провайдер конфигурации.</param>
        /// <param name="instanceInfoUpdater">Обновитель информации об инстансе.</param>
        /// <param name="externalServiceUriProviderHolder">Провайдер URI сервисов</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="reportingApiHttpSenderFactory"/> is null.
        /// или
        /// <paramref name="settingsProvider"/> is null.
        /// </exception>
        public ReportingApiClientFactory(
            [NotNull] IReportingApiHttpSenderFactory reportingApiHttpSenderFactory,
            [NotNull] IKELiteCoreSettingsProvider settingsProvider,
            [NotNull] IApiKeyProvider apiKeyProvider,
            [NotNull] IInstanceIdStorage instanceIdStorage,
            [NotNull] IReportingApiClientConfigurationProvider reportingApiClientConfigurationProvider,
            [NotNull] IInstanceInfoUpdater instanceInfoUpdater,
            [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            if (reportingApiHttpSenderFactory == null)
                throw new ArgumentNullException(nameof(reportingApiHttpSenderFactory));

            if (settingsProvider == null)
                throw new ArgumentNullException(nameof(settingsProvider));

            if (apiKeyProvider == null)
                throw new ArgumentNullException(nameof(apiKeyProvider));

            if (instanceIdStorage == null)
                throw new ArgumentNullException(nameof(instanceIdStorage));

            if (reportingApiClientConfigurationProvider == null)
                throw new ArgumentNullException(nameof(reportingApiClientConfigurationProvider));

            if (instanceInfoUpdater == null)
                throw new ArgumentNullException(nameof(instanceInfoUpdater));

            if (externalServiceUriProviderHolder == null)
                throw new ArgumentNullException(nameof(externalServiceUriProviderHolder));

            this.reportingApiHttpSenderFactory = reportingApiHttpSenderFactory;
            this.settingsProvider = settingsProvider;
            this.apiKeyProvider = apiKeyProvider;
            this.instanceIdStorage = instanceIdStorage;
            this.reportingApiClientConfigurationProvider = reportingApiClientConfigurationProvider;
            this.instanceInfoUpdater = instanceInfoUpdater;
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder;
        }

        /// <inheritdoc />
        public IReportingApiClient Create()
        {
            // The catch covers URI resolution and every build step below, so failures from
            // settings, the API key, configuration or the instance updater all end in the stub.
            try
            {
                var externalServiceUriProvider = externalServiceUriProviderHolder.GetOrCreate();

                // Only the RichReporting URI from the external service provider is used.
                return CreateFor(externalServiceUriProvider.RichReporting);
            }
            catch (Exception exception)
            {
                logger.Warn("Error while trying to create reporting client", exception);

                // A stub is returned rather than an exception. The holder recognises it by type
                // and keeps it only for a short period.
                return new ReportingApiClientStub();
            }
        }

        private IReportingApiClient CreateFor(Uri uri)
        {
            var apiSender = CreateApiSender(uri);
            var reportingApiClient = CreateReportingApiClient(apiSender);

            return reportingApiClient;
        }

        /// <summary>
        /// A new HTTP sender comes from the factory on every client creation.
        /// </summary>
        private ApiSender CreateApiSender(Uri uri)
        {
            var httpSender = reportingApiHttpSenderFactory.Create();
            // The setting is read as milliseconds: a value of 30000 gives a 30-second timeout.
            var timeout = TimeSpan.FromMilliseconds(settingsProvider.Settings.Advanced.Timeout);

            return new ApiSender(uri, httpSender, timeout, logger);
        }

        /// <summary>
        /// The steps run in order: build, then configure channels, then update instance info. The
        /// updater therefore receives a client whose channels are already configured.
        /// </summary>
        private ReportingApiClient CreateReportingApiClient(ApiSender apiSender)
        {
            var apiKey = apiKeyProvider.GetApiKey();
            // The core version is sent as a SemVer string alongside the API key.
            var kelKliteCoreVersion = LandaNexCore.CoreVersion.ToSemVerString();
            var reportingApiClient = new ReportingApiClientBuilder(apiSender, logger)
                .For(apiKey, kelKliteCoreVersion)
                .SetExistingSession(session)
                .SetInstanceIdStorage(instanceIdStorage)
                .Build();
            ConfigureChannels(reportingApiClient);
            instanceInfoUpdater.Update(reportingApiClient);
            return reportingApiClient;
        }

        private void ConfigureChannels(ReportingApiClient reportingApiClient)
        {
            // The configuration is read on each client creation, so a re-created client picks up
            // the current channel settings.
            var reportingApiClientConfiguration = reportingApiClientConfigurationProvider.Get();
            reportingApiClient
                .ConfigureErrorsChannel(
                    reportingApiClientConfiguration.ErrorsChannel.Configuration,
                    reportingApiClientConfiguration.ErrorsChannel.BatchBeforeSending);
            reportingApiClient
                .ConfigureEventsChannel(
                    reportingApiClientConfiguration.EventsChannelConfiguration);
        }

        private readonly IReportingApiHttpSenderFactory reportingApiHttpSenderFactory;
        private readonly IKELiteCoreSettingsProvider settingsProvider;
        private readonly IApiKeyProvider apiKeyProvider;
        private readonly IInstanceIdStorage instanceIdStorage;
        private readonly IReportingApiClientConfigurationProvider reportingApiClientConfigurationProvider;
        private readonly IInstanceInfoUpdater instanceInfoUpdater;
        [NotNull] private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;

        /// <summary>
        /// Static, so every client built by any factory in the process is given this same
        /// SessionInfo through SetExistingSession.
        /// </summary>
        private static readonly SessionInfo session = new SessionInfo();
        /// <summary>
        /// Uses the same logger name as ReportingClient, so messages from both classes appear under
        /// one name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger("RichReportingClient");
    }
}
