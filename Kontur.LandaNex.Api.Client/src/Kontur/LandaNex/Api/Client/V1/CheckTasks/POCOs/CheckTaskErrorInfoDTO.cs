/*
 * Why a check task failed: the HTTP status, an error code, a message for the user and a system
 * message.
 */
using System.Net;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    public class CheckTaskErrorInfoDTO
    {
        public HttpStatusCode HttpStatusCode { get; set; }

        public string ErrorCode { get; set; }

        public string UserMessage { get; set; }

        public string SystemMessage { get; set; }
    }
}
