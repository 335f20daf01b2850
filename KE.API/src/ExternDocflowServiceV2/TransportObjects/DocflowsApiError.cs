using System;
using System.Text;

using KE.API.TransportObjects;

using Newtonsoft.Json;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// The JSON body of an Extern API v2 error response: {"id": ..., "message": ..., "sessionId": ...}.
    /// </summary>
    public class DocflowsApiError : IExternError
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// The error read from a response body, or null when the body holds none.
        /// </summary>
        public static DocflowsApiError TryGetError(byte[] responseData)
        {
            if(responseData == null || responseData.Length == 0)
                return null;
            try
            {
                return JsonConvert.DeserializeObject<DocflowsApiError>(Encoding.UTF8.GetString(responseData));
            }
            catch(JsonException)
            {
                return null;
            }
        }
    }
}
