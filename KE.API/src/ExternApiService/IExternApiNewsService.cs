using System;
using System.Collections.Generic;

using KE.API.TransportObjects;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The transactions that came to an abonent's user in a period, by group of docflows.
    /// </summary>
    public interface IExternApiNewsService
    {
        List<ExternNewsItem> GetNews(ExternDocflowGroupEnum group, Guid abonentId, Guid userId, DateTime from, DateTime? to = null);
    }
}
