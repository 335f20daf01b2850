/*
 * Exposes the V1 web editor API as a single DocumentControllerClient property.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1
{
    public interface IKELiteWebEditorV1Client
    {
        IDocumentControllerClient DocumentControllerClient { get; }
    }
}
