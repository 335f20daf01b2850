using System;
using System.Collections.Generic;
using System.Linq;

namespace KE.API.Tools.Http.Xml
{
    public static class LinkExtensions
    {
        /// <summary>
        /// The first link with the relation (compared ignoring case), or null.
        /// </summary>
        public static Link FindLink(this IEnumerable<Link> links, string relation)
        {
            return links?.FirstOrDefault(link => string.Equals(link.Rel, relation, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The link with the relation; its absence throws.
        /// </summary>
        public static Link GetLink(this IEnumerable<Link> links, string relation)
        {
            return FindLink(links, relation) ?? throw new ApplicationException($"Не найдена ссылка rel='{relation}'");
        }
    }
}
