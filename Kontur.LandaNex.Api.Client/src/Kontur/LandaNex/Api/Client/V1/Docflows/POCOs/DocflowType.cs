/*
 * The kinds of docflow. The JSON carries the member name rather than the number, and the docflows
 * query sends the same name, so renaming a member changes what is sent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DocflowType
    {
        Fns534Report,
        Fns534Ion,
        Fns534Submission,
        StatReport,
        FssReport,
        PfrReport,
        PfrLetter,
        PfrCuLetter,
        SfrReport
    }
}
