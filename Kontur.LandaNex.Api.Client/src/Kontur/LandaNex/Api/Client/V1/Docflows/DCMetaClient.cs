/*
 * Reads and writes a docflow's meta with a GET and a POST on the docflow's route plus a final meta
 * segment, both built by DocflowKey.ToRouteSegments. Null arguments throw ArgumentNullException
 * before any route is built. A key without an AccountKey then throws InvalidOperationException
 * from ToRouteSegments, so no request is sent.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Docflows
{
    /// <summary>
    /// Named values (meta) that the program keeps with a docflow on the server.
    /// </summary>
    public class DCMetaClient : ApiClientBase, IDCMetaClient
    {
        public DCMetaClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public DCMetaDTO Get([NotNull] DocflowKey docflowKey)
        {
            if(docflowKey == null)
                throw new ArgumentNullException(nameof(docflowKey));
            return ClientProxy.Get<DCMetaDTO>(Route(docflowKey.ToRouteSegments("meta")));
        }

        public void CreateOrUpdate([NotNull] DocflowKey docflowKey, [NotNull] DCMetaDTO meta)
        {
            if(docflowKey == null)
                throw new ArgumentNullException(nameof(docflowKey));
            if(meta == null)
                throw new ArgumentNullException(nameof(meta));
            // The answer is decoded as a DCMetaDTO and dropped, so a caller who needs the merged
            // meta must call Get afterwards.
            ClientProxy.Post<DCMetaDTO, DCMetaDTO>(Route(docflowKey.ToRouteSegments("meta")), meta);
        }
    }
}
