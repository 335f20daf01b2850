/*
 * Asks the server whether a given program version must be updated, sending the version as a query
 * parameter of one GET and reading back a NeedUpdateDTO. A null version throws
 * ArgumentNullException before anything is sent.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.NeedUpdate.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.NeedUpdate
{
    /// <summary>
    /// Tells whether the program must be updated.
    /// </summary>
    public class NeedUpdateClient : ApiClientBase, INeedUpdateClient
    {
        public NeedUpdateClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public NeedUpdateDTO Get([NotNull] Version version)
        {
            if(version == null)
                throw new ArgumentNullException(nameof(version));
            // Version.ToString prints only the parts that were set, so new Version(1, 2) is sent
            // as version=1.2.
            return ClientProxy.Get<NeedUpdateDTO>(WithQuery(Route("need-update"), ("version", version.ToString())));
        }
    }
}
