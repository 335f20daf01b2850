using System;
using System.Text;

using log4net;

using Newtonsoft.Json;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// The JSON body of an Extern API error response: {"id": ..., "message": ..., "sessionId": ...}.
    /// </summary>
    public class ExternError : IExternError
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
        public static ExternError TryGetError(byte[] responseData, ILog log = null)
        {
            if(responseData == null || responseData.Length == 0)
                return null;
            try
            {
                return JsonConvert.DeserializeObject<ExternError>(Encoding.UTF8.GetString(responseData));
            }
            catch(Exception exception)
            {
                log?.Warn("Не удалось разобрать ошибку сервиса", exception);
                return null;
            }
        }
    }
}
