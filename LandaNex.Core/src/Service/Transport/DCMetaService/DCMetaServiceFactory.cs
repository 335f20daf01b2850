/*
 * Creates a docflow meta service for a given account. On every call the API client is built for
 * that account. Its V1 meta client is handed, together with the shared organization provider and
 * type converter, to a new DCMetaService.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class DCMetaServiceFactory : IDCMetaServiceFactory
    {
        public DCMetaServiceFactory([NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
                                    [NotNull] IDCOrganizationProvider dcOrganizationProvider,
                                    [NotNull] IDocflowTypeConverter docflowTypeConverter)
        {
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.docflowTypeConverter = docflowTypeConverter ?? throw new ArgumentNullException(nameof(docflowTypeConverter));
        }

        public IDCMetaService Create(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // Each call returns a new service instance, and this factory keeps no service or
            // client between calls.
            return new DCMetaService(CreateClientFor(account), dcOrganizationProvider, docflowTypeConverter);
        }

        private IDCMetaClient CreateClientFor(IAccount account)
        {
            // The account decides which API client the factory builds, and only that client's V1
            // DCMetaClient is used.
            return landaNexApiClientFactory.CreateFor(account).V1.DCMetaClient;
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly IDocflowTypeConverter docflowTypeConverter;
    }
}
