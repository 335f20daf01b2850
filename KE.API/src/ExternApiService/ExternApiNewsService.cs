/*
 * Reads the news feed for one group, abonent and user from a start date, with an optional end
 * date. All filters go into the query of the single news link.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The news feed of the Extern API v1 (route in ExternApiService).
    /// </summary>
    public class ExternApiNewsService : IExternApiNewsService
    {
        internal ExternApiNewsService(ExternApiJsonInvoker invoker, string newsHref)
        {
            this.invoker = invoker;
            this.newsHref = newsHref;
        }

        public List<ExternNewsItem> GetNews(ExternDocflowGroupEnum group, Guid abonentId, Guid userId, DateTime from, DateTime? to = null)
        {
            // Enums go as their names, Guids in their default form and dates in ISO round-trip
            // form. A null "to" is left out of the query.
            var uri = ExternApiJsonInvoker.BuildUri(newsHref, null,
                                                    ExternApiJsonInvoker.Arg("group", group),
                                                    ExternApiJsonInvoker.Arg("abonent", abonentId),
                                                    ExternApiJsonInvoker.Arg("user", userId),
                                                    ExternApiJsonInvoker.Arg("from", from),
                                                    ExternApiJsonInvoker.Arg("to", to));
            // A null answer becomes an empty list, so callers never get null.
            return invoker.Get<List<ExternNewsItem>>(uri) ?? new List<ExternNewsItem>();
        }

        private readonly ExternApiJsonInvoker invoker;
        private readonly string newsHref;
    }
}
