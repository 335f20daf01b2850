/*
 * Builds the version 1 API facade by creating every resource client at once and exposing each one
 * through a get-only property. All seventeen clients are built from the same three arguments.
 * Because one proxy instance is passed to all of them, any state or configuration it holds is
 * shared by every client. The same holds for the URI getter.
 */
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.AccessRights;
using Kontur.LandaNex.Api.Client.V1.Accounts;
using Kontur.LandaNex.Api.Client.V1.Certificates;
using Kontur.LandaNex.Api.Client.V1.CheckTasks;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits;
using Kontur.LandaNex.Api.Client.V1.DecryptedContents;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Drive;
using Kontur.LandaNex.Api.Client.V1.ExternalServices;
using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts;
using Kontur.LandaNex.Api.Client.V1.NeedUpdate;
using Kontur.LandaNex.Api.Client.V1.Opportunities;
using Kontur.LandaNex.Api.Client.V1.Organizations;
using Kontur.LandaNex.Api.Client.V1.PortalUser;
using Kontur.LandaNex.Api.Client.V1.PrintTasks;
using Kontur.LandaNex.Api.Client.V1.Transactions;

namespace Kontur.LandaNex.Api.Client.V1
{
    /// <summary>
    /// The sub-clients share the proxy and find the version root under the relation given (see LandaNexApiClient).
    /// </summary>
    public class LandaNexApiV1Client : IKELiteApiV1Client
    {
        /// <summary>
        /// The parameters here carry no NotNull marks and are not checked. They go unchanged to
        /// every sub-client constructor, whose parameters are marked NotNull.
        /// </summary>
        public LandaNexApiV1Client(string versionRelation, IServiceDescriptionUriGetter uriGetter, IApiClientProxy clientProxy)
        {
            // Each sub-client receives the same three references, and none receives another
            // sub-client.
            AccessRightsClient = new AccessRightsClient(versionRelation, uriGetter, clientProxy);
            AccountsClient = new AccountsClient(versionRelation, uriGetter, clientProxy);
            CertificatesClient = new CertificatesClient(versionRelation, uriGetter, clientProxy);
            CheckTasksClient = new CheckTasksClient(versionRelation, uriGetter, clientProxy);
            ControllingUnitsClient = new ControllingUnitsClient(versionRelation, uriGetter, clientProxy);
            // DCMetaClient and DocflowsClient both build their routes with
            // DocflowKey.ToRouteSegments, so a change to that route reaches both of them.
            DCMetaClient = new DCMetaClient(versionRelation, uriGetter, clientProxy);
            DecryptedContentsClient = new DecryptedContentsClient(versionRelation, uriGetter, clientProxy);
            DocflowsClient = new DocflowsClient(versionRelation, uriGetter, clientProxy);
            DriveInformationClient = new DriveInformationClient(versionRelation, uriGetter, clientProxy);
            ExternalServicesClient = new ExternalServicesClient(versionRelation, uriGetter, clientProxy);
            LandaNexWebEditorTimeoutsClient = new LandaNexWebEditorTimeoutsClient(versionRelation, uriGetter, clientProxy);
            NeedUpdateClient = new NeedUpdateClient(versionRelation, uriGetter, clientProxy);
            OpportunitiesClient = new OpportunitiesClient(versionRelation, uriGetter, clientProxy);
            OrganizationsClient = new OrganizationsClient(versionRelation, uriGetter, clientProxy);
            PortalUserClient = new PortalUserClient(versionRelation, uriGetter, clientProxy);
            PrintTasksClient = new PrintTasksClient(versionRelation, uriGetter, clientProxy);
            TransactionsClient = new TransactionsClient(versionRelation, uriGetter, clientProxy);
        }

        /// <summary>
        /// These get-only auto-properties are set once in the constructor and never replaced, so a
        /// caller may keep a sub-client reference for as long as it keeps this object.
        /// </summary>
        public IAccessRightsClient AccessRightsClient { get; }

        public IAccountsClient AccountsClient { get; }

        public ICertificatesClient CertificatesClient { get; }

        public ICheckTasksClient CheckTasksClient { get; }

        public IControllingUnitsClient ControllingUnitsClient { get; }

        public IDCMetaClient DCMetaClient { get; }

        public IDecryptedContentsClient DecryptedContentsClient { get; }

        public IDocflowsClient DocflowsClient { get; }

        public IDriveInformationClient DriveInformationClient { get; }

        public IExternalServicesClient ExternalServicesClient { get; }

        public ILandaNexWebEditorTimeoutsClient LandaNexWebEditorTimeoutsClient { get; }

        public INeedUpdateClient NeedUpdateClient { get; }

        public IOpportunitiesClient OpportunitiesClient { get; }

        public IOrganizationsClient OrganizationsClient { get; }

        public IPortalUserClient PortalUserClient { get; }

        public IPrintTasksClient PrintTasksClient { get; }

        /// <summary>
        /// A property added to IKELiteApiV1Client must also be declared here and set in the
        /// constructor. A get-only property left unset stays null, despite the interface's NotNull
        /// mark.
        /// </summary>
        public ITransactionsClient TransactionsClient { get; }
    }
}
