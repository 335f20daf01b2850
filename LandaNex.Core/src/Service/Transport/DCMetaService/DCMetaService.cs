/*
 * Reads and writes name-value metadata attached to a docflow through the remote metadata client.
 * Both operations first build the same DocflowKey from the docflow's account key, its
 * organization's id, its converted docflow type and its id. Send writes one item per call. Get
 * returns every stored item, keyed by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class DCMetaService : IDCMetaService
    {
        public DCMetaService(
            [NotNull] IDCMetaClient dcMetaClient,
            [NotNull] IDCOrganizationProvider dcOrganizationProvider,
            [NotNull] IDocflowTypeConverter docflowTypeConverter)
        {
            this.dcMetaClient = dcMetaClient ?? throw new ArgumentNullException(nameof(dcMetaClient));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.docflowTypeConverter = docflowTypeConverter ?? throw new ArgumentNullException(nameof(docflowTypeConverter));
        }

        public void Send(IDC dc, DCMetaInfo dcMetaInfo)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(dcMetaInfo == null)
                throw new ArgumentNullException(nameof(dcMetaInfo));
            // Must match the key built in Get field for field, otherwise writes and reads would
            // address different docflows.
            var key = new DocflowKey
                      {
                          AccountKey = dc.GetAccount().GetAccountKey(),
                          OrganizationId = dcOrganizationProvider.GetOrganization(dc).GetOrganizationId(),
                          DocflowType = docflowTypeConverter.ToDocflowType(dc.DCType),
                          DocflowId = dc.Id
                      };
            // Each call carries exactly one item, so storing several names takes several calls.
            var dcMetaDto = new DCMetaDTO
                            {
                                Items = new[]
                                        {
                                            new DCMetaItemDTO
                                            {
                                                Name = dcMetaInfo.Name,
                                                Value = dcMetaInfo.Value
                                            }
                                        },
                            };
            dcMetaClient.CreateOrUpdate(key, dcMetaDto);
        }

        public IDictionary<string, DCMetaInfo> Get(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            // Built the same way as in Send. The organization comes from the provider, not from
            // the docflow object directly.
            var key = new DocflowKey
                      {
                          AccountKey = dc.GetAccount().GetAccountKey(),
                          OrganizationId = dcOrganizationProvider.GetOrganization(dc).GetOrganizationId(),
                          DocflowType = docflowTypeConverter.ToDocflowType(dc.DCType),
                          DocflowId = dc.Id
                      };
            var metaInfo = dcMetaClient.Get(key);

            // If the server returns two items with the same name, ToDictionary throws
            // ArgumentException. Each DCMetaInfo is rebuilt around the docflow passed in, so items
            // [(UserFullname, X)] produce one entry under "UserFullname" that refers to dc.
            return metaInfo.Items.ToDictionary(x => x.Name, x => new DCMetaInfo(dc, x.Name, x.Value));
        }

        private readonly IDCMetaClient dcMetaClient;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly IDocflowTypeConverter docflowTypeConverter;
    }
}
