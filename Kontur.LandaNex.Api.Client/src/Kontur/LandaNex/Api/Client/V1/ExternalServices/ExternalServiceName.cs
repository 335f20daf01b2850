/*
 * The services whose address can be asked for. The JSON carries the member name, so renaming a
 * member changes what is sent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.ExternalServices
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ExternalServiceName
    {
        Rich,
        LandaNexWebEditor,
        DCApiV1,
        DCApiV2,
        Auth,
        PrintService,
        PfrChecker,
        WarrantWebEditorUriTemplate
    }
}
