using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs
{
    /// <summary>
    /// The kinds of controlling units.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ControllingUnitType
    {
        Fns,
        Pfr,
        Fss,
        Rosstat,
        Sfr
    }
}
