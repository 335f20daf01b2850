using KE.API.Tools.Http.Xml;

using Newtonsoft.Json;

namespace KE.API.Tools.Http.Json
{
    /// <summary>
    /// Base of the JSON service descriptions: their "links" array.
    /// </summary>
    public class JsonServiceDescription
    {
        [JsonProperty("links")]
        public Link[] Links { get; set; }

        public Link FindLink(string relation)
        {
            return Links.FindLink(relation);
        }

        public string GetLinkHref(string relation)
        {
            return Links.GetLink(relation).HRef;
        }
    }
}
