/*
 * Declares creating a non-null web editor client for a given server account.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api
{
    public interface IKELiteWebEditorClientFactory
    {
        [NotNull]
        IKELiteWebEditorClient Create([NotNull] IServerAccount account);
    }
}
