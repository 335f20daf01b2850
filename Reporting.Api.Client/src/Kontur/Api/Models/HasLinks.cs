/*
 * Gives a model a list of links that starts empty, and Json.NET leaves the "links" property out of
 * the JSON it writes when the list is null.
 */
using System.Collections.Generic;
using Kontur.Api.Models;
using Newtonsoft.Json;

namespace Reporting.Api.Client.Kontur.Api.Models
{
    public class HasLinks : IHasLinks
    {
        public HasLinks()
        {
            Links = new List<Link>();
        }

        [JsonProperty("links", NullValueHandling = NullValueHandling.Ignore)]
        public List<Link> Links { get; set; }
    }
}
