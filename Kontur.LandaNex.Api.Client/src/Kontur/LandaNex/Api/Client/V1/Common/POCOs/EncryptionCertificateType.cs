/*
 * The kinds of encryption certificates, written and read as names in JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.Common.POCOs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EncryptionCertificateType
    {
        AdminEncrypt,
        Group
    }
}
