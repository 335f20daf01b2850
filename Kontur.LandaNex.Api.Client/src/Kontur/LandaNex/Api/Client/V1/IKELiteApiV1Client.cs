/*
 * Lists the version 1 resource clients as read-only properties, each marked NotNull so that
 * callers can use them without a null check. LandaNexApiV1Client fills all seventeen of them in
 * its constructor. Callers that depend on this interface rather than on the class can have a fake
 * of any single resource client put behind it.
 */
using JetBrains.Annotations;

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
    /// Version 1 of the LandaNex API, one client per resource.
    /// </summary>
    public interface IKELiteApiV1Client
    {
        [NotNull]
        IAccessRightsClient AccessRightsClient { get; }

        [NotNull]
        IAccountsClient AccountsClient { get; }

        [NotNull]
        ICertificatesClient CertificatesClient { get; }

        [NotNull]
        ICheckTasksClient CheckTasksClient { get; }

        [NotNull]
        IControllingUnitsClient ControllingUnitsClient { get; }

        /// <summary>
        /// Reads and writes the named values of one docflow, addressed by the same DocflowKey that
        /// DocflowsClient uses.
        /// </summary>
        [NotNull]
        IDCMetaClient DCMetaClient { get; }

        [NotNull]
        IDecryptedContentsClient DecryptedContentsClient { get; }

        /// <summary>
        /// Reads one docflow by its DocflowKey, or a filtered list of an account's docflows.
        /// </summary>
        [NotNull]
        IDocflowsClient DocflowsClient { get; }

        [NotNull]
        IDriveInformationClient DriveInformationClient { get; }

        [NotNull]
        IExternalServicesClient ExternalServicesClient { get; }

        [NotNull]
        ILandaNexWebEditorTimeoutsClient LandaNexWebEditorTimeoutsClient { get; }

        /// <summary>
        /// Asks whether a given program version must be updated.
        /// </summary>
        [NotNull]
        INeedUpdateClient NeedUpdateClient { get; }

        [NotNull]
        IOpportunitiesClient OpportunitiesClient { get; }

        [NotNull]
        IOrganizationsClient OrganizationsClient { get; }

        [NotNull]
        IPortalUserClient PortalUserClient { get; }

        [NotNull]
        IPrintTasksClient PrintTasksClient { get; }

        [NotNull]
        ITransactionsClient TransactionsClient { get; }
    }
}
