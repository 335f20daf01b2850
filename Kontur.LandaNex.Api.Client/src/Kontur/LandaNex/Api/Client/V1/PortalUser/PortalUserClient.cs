/*
 * Reads the portal user with one GET on a fixed route, with no argument, and returns the
 * PortalUserDTO that the proxy decodes. Nothing is checked or kept here, so each call reaches the
 * proxy again.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.PortalUser.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.PortalUser
{
    /// <summary>
    /// The portal user of the signed-in certificate.
    /// </summary>
    public class PortalUserClient : ApiClientBase, IPortalUserClient
    {
        public PortalUserClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public PortalUserDTO Get()
        {
            return ClientProxy.Get<PortalUserDTO>(Route("portal-user"));
        }
    }
}
