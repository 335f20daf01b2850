/*
 * JSON body of a drive error. Only the "Error" text is read, and a null value is ignored by the
 * serializer.
 */
using Newtonsoft.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveErrorResponse
    {
        [JsonProperty(PropertyName = "Error", NullValueHandling = NullValueHandling.Ignore)]
        public string Error { get; set; }
    }
}
