/*
 * Declares one call with no argument that reads the web editor's retry pauses as a
 * LandaNexWebEditorTimeoutsDTO, marked NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts
{
    public interface ILandaNexWebEditorTimeoutsClient
    {
        /// <summary>
        /// GET {v1}/landanex-web-editor-timeouts
        /// </summary>
        [NotNull]
        LandaNexWebEditorTimeoutsDTO Get();
    }
}
