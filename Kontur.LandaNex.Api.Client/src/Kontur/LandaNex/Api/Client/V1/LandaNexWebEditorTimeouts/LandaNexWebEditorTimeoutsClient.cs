/*
 * Reads the retry pauses with one GET on a fixed route and returns the
 * LandaNexWebEditorTimeoutsDTO that the proxy decodes. The DTO holds four TimeSpan arrays.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts
{
    /// <summary>
    /// The pauses between repeats of the web editor tasks after errors.
    /// </summary>
    public class LandaNexWebEditorTimeoutsClient : ApiClientBase, ILandaNexWebEditorTimeoutsClient
    {
        public LandaNexWebEditorTimeoutsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public LandaNexWebEditorTimeoutsDTO Get()
        {
            // There is no parameter, so nothing is checked. This class keeps no copy of the
            // answer, so every call goes to the proxy again.
            return ClientProxy.Get<LandaNexWebEditorTimeoutsDTO>(Route("landanex-web-editor-timeouts"));
        }
    }
}
