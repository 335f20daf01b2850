/*
 * Groups the web editor API by version, exposing a single V1 client property.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api
{
    public interface IKELiteWebEditorClient
    {
        IKELiteWebEditorV1Client V1 { get; }
    }
}
