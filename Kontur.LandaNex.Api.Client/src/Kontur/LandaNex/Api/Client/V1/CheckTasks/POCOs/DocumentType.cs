/*
 * The role of a document in a check request, written as its name in JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DocumentType
    {
        Main,
        Report,
        Attachment,
        Warrant,
        FnsWarrant,
        Fns534Submission
    }
}
