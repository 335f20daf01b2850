/*
 * Stage of a print task, written in JSON as the member name rather than a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PrintStatus
    {
        Initializing,
        Executing,
        Success,
        Fail
    }
}
