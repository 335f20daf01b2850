/*
 * Fetches one docflow from the API for an account and converts the returned DTO into a
 * LandaNexDocflow. Both Request overloads build a DocflowKey from the account key, an organization
 * id, a converted docflow type and a docflow id. Each then calls GetDocflow on a docflows client
 * obtained from the factory on that call. The overloads differ only in whether those values come
 * from a PackageInfo or from a LandaNexDocflow already held.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public class LandaNexDocflowRequester : IKELiteDocflowRequester
    {
        /// <summary>
        /// Every dependency is checked here, so a missing one fails at construction rather than on
        /// the first request.
        /// </summary>
        public LandaNexDocflowRequester(
            [NotNull] IKELiteApiClientFactory apiClientFactory,
            [NotNull] IDocflowTypeConverter docflowTypeConverter,
            [NotNull] IDocflowDTOToLandanexDocflowConverter docflowConverter
            )
        {
            this.apiClientFactory = apiClientFactory ?? throw new ArgumentNullException(nameof(apiClientFactory));
            this.docflowTypeConverter = docflowTypeConverter ?? throw new ArgumentNullException(nameof(docflowTypeConverter));
            this.docflowConverter = docflowConverter ?? throw new ArgumentNullException(nameof(docflowConverter));
        }

        /// <summary>
        /// The key comes from the package: its DCType goes through the converter into the API
        /// docflow type, and DCId becomes the docflow id.
        /// </summary>
        public LandaNexDocflow Request(
            IAccount account,
            PackageInfo packageInfo)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));

            var docflowsClient = GetDocflowsClient(account);
            var docflowKey = new DocflowKey
                {
                    AccountKey = account.GetAccountKey(),
                    OrganizationId = packageInfo.GetOrganizationId(),
                    DocflowType = docflowTypeConverter.ToDocflowType(packageInfo.DCType),
                    DocflowId = packageInfo.DCId
                };
            // Exceptions from the remote call or from the DTO conversion are not caught here and
            // reach the caller.
            var docflowDto = docflowsClient.GetDocflow(docflowKey);

            return docflowConverter.Convert(docflowDto);
        }

        /// <summary>
        /// Reloads a docflow from the API using the organization id, type and id of a docflow the
        /// caller already holds; its type goes through the converter's DocflowType overload.
        /// </summary>
        public LandaNexDocflow Request(IAccount account, LandaNexDocflow docflow)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));

            var docflowsClient = GetDocflowsClient(account);
            var docflowKey = new DocflowKey
                {
                    AccountKey = account.GetAccountKey(),
                    OrganizationId = docflow.OrganizationId,
                    DocflowType = docflowTypeConverter.ToDocflowType(docflow.Type),
                    DocflowId = docflow.Id
                };
            var docflowDto = docflowsClient.GetDocflow(docflowKey);

            return docflowConverter.Convert(docflowDto);
        }

        /// <summary>
        /// A fresh API client comes from the factory on every request, and this instance keeps no
        /// client between calls.
        /// </summary>
        private IDocflowsClient GetDocflowsClient(IAccount account)
        {
            var apiClient = apiClientFactory.CreateFor(account);
            return apiClient.V1.DocflowsClient;
        }

        private readonly IKELiteApiClientFactory apiClientFactory;
        private readonly IDocflowTypeConverter docflowTypeConverter;
        private readonly IDocflowDTOToLandanexDocflowConverter docflowConverter;
    }
}
