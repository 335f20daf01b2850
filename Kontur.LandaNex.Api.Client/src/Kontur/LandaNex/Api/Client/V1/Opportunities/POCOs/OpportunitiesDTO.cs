using System.Collections.Generic;

namespace Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs
{
    /// <summary>
    /// The account's switches by name, values as strings (true, lists of ids ...).
    /// </summary>
    public class OpportunitiesDTO
    {
        public Dictionary<string, string> Opportunities { get; set; }
    }
}
