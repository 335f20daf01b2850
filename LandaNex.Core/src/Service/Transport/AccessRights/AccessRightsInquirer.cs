/*
 * Decides whether an account may act on a document in an organization by comparing the required
 * rights with the rights the server grants. If the account's opportunities have access rights
 * switched off, every request is allowed. Otherwise the document's gfv is resolved and the getter
 * supplies the granted set; when the factory builds the inquirer, that getter is the cached one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsInquirer : IAccessRightsInquirer
    {
        public AccessRightsInquirer(
            [NotNull] IOpportunitiesProvider opportunitiesProvider,
            [NotNull] IGfvGetter gfvGetter,
            [NotNull] IAccessRightsGetter accessRightsGetter
        )
        {
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
            this.accessRightsGetter = accessRightsGetter ?? throw new ArgumentNullException(nameof(accessRightsGetter));
        }

        public bool HasAccessRights(IAccount account, IOrganization organization, IDocument document, IEnumerable<AccessRight> requiredAccessRights)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(organization == null)
                throw new ArgumentNullException(nameof(organization));
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            if(requiredAccessRights == null)
                throw new ArgumentNullException(nameof(requiredAccessRights));

            // With AccessRightsEnabled false, the check returns true straight away, without
            // resolving gfv and without calling the server.
            if (!opportunitiesProvider.Get(account).AccessRightsEnabled)
                return true;

            // gfv comes from the document, so two documents with different gfv values can produce
            // different granted sets for the same user and organization.
            var gfv = gfvGetter.GetFor(document);
            var accessRightsFromServer = accessRightsGetter.GetAccessRights(account, organization, gfv);
            // Every required right must be present. An empty requirement returns true. Requiring
            // [Read, Send] against a granted [Read, Edit] returns false because Send is missing.
            return requiredAccessRights.All(ar => accessRightsFromServer.Contains(ar));
        }

        private readonly IOpportunitiesProvider opportunitiesProvider;
        private readonly IGfvGetter gfvGetter;
        private readonly IAccessRightsGetter accessRightsGetter;
    }
}
