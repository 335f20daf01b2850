/*
 * Resolves the addresses of external services for one server by asking the LandaNex API, and keeps
 * each answer. Every property returns its backing field and, while that field is null, calls
 * FindInApi and stores the result. Once the API has returned a non-null Uri for a service, later
 * reads of that property on the same instance make no further calls. The server name is fixed at
 * construction and used for every lookup.
 */
using System;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public class ExternalServiceUriProvider : IExternalServiceUriProvider
    {
        /// <summary>
        /// serverName may be null. It is stored unchanged and passed as-is to the client provider
        /// on each lookup.
        /// </summary>
        public ExternalServiceUriProvider([NotNull] IKELiteApiClientWithoutAuthenticationProvider apiClientProvider, [CanBeNull] string serverName = null)
        {
            this.apiClientProvider = apiClientProvider ?? throw new ArgumentNullException(nameof(apiClientProvider));
            this.serverName = serverName;
        }

        /// <summary>
        /// If the API answers with null, the field stays null, so the next read of the property
        /// queries the API again; the other properties follow the same pattern.
        /// </summary>
        public Uri RichReporting => richReporting ?? (richReporting = FindInApi(ExternalServiceName.Rich));

        public Uri LandaNexWebEditor => landaNexWebEditor ?? (landaNexWebEditor = FindInApi(ExternalServiceName.LandaNexWebEditor));

        public Uri DCApiV1 => dcApiV1 ?? (dcApiV1 = FindInApi(ExternalServiceName.DCApiV1));

        public Uri DCApiV2 => dcApiV2 ?? (dcApiV2 = FindInApi(ExternalServiceName.DCApiV2));

        public Uri Auth => auth ?? (auth = FindInApi(ExternalServiceName.Auth));

        public Uri PrintService => printService ?? (printService = FindInApi(ExternalServiceName.PrintService));

        public Uri PfrChecker => pfrChecker ?? (pfrChecker = FindInApi(ExternalServiceName.PfrChecker));

        public Uri WarrantWebEditorUriTemplate => warrantWebEditorUriTemplate ?? (warrantWebEditorUriTemplate = FindInApi(ExternalServiceName.WarrantWebEditorUriTemplate));

        /// <summary>
        /// Each call gets a client for the stored serverName and asks its V1 external services
        /// client for the named service. Any exception from these calls reaches the property reader
        /// and leaves the field unset, so the next read retries.
        /// </summary>
        private Uri FindInApi(ExternalServiceName externalServiceName)
        {
            var apiClient = apiClientProvider.GetOrCreate(serverName);
            var externalServicesClient = apiClient.V1.ExternalServicesClient;
            return externalServicesClient.GetUriFor(externalServiceName);
        }

        private Uri richReporting;
        private Uri landaNexWebEditor;
        private Uri dcApiV1;
        private Uri dcApiV2;
        private Uri auth;
        private Uri printService;
        private Uri pfrChecker;
        private Uri warrantWebEditorUriTemplate;
        private readonly IKELiteApiClientWithoutAuthenticationProvider apiClientProvider;
        private readonly string serverName;
    }
}
