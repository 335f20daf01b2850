using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs
{
    /// <summary>
    /// The kinds of controlling units. PFR is another name of Pfr: the callers spell it both ways.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ControllingUnitType
    {
        Fns,
        Pfr,
        PFR = Pfr,
        Fss,
        Rosstat,
        Sfr
    }
}
