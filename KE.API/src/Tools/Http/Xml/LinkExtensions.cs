using System;
using System.Collections.Generic;
using System.Linq;

namespace KE.API.Tools.Http.Xml
{
    public static class LinkExtensions
    {
        /// <summary>
        /// The first link whose relation is exactly the given one, or null. Not strict, a relation that ends with
        /// the given one (ignoring case) also counts, e.g. "https://host/rels/auth/x" for "/rels/auth/x".
        /// </summary>
        public static Link FindLink(this IEnumerable<Link> links, string relation, bool strict = true)
        {
            return links?.FirstOrDefault(link => link.Rel != null && (strict
                                                                           ? string.Equals(link.Rel, relation, StringComparison.Ordinal)
                                                                           : link.Rel.EndsWith(relation, StringComparison.OrdinalIgnoreCase)));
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
