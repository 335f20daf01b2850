/*
 * Holds the four parts that address one docflow and turns them into route segments for the docflow
 * clients, with any extra segments appended at the end.
 */
using System;
using System.Linq;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Docflows
{
    /// <summary>
    /// Names a docflow on the server; its route is accounts/{accountKey}/organizations/{organizationId}/docflows/{docflowType}/{docflowId}.
    /// </summary>
    public class DocflowKey
    {
        public IAccountKey AccountKey { get; set; }

        public Guid OrganizationId { get; set; }

        public DocflowType DocflowType { get; set; }

        public Guid DocflowId { get; set; }

        internal object[] ToRouteSegments(params object[] more)
        {
            if(AccountKey == null)
                throw new InvalidOperationException("В ключе документооборота не задан ключ учётной записи");
            // ToRouteSegments("meta") yields eight segments ending in meta, and a call with no
            // argument yields the seven docflow segments. AccountKey goes in as the object itself,
            // and Route turns it into text.
            return new object[] {"accounts", AccountKey, "organizations", OrganizationId, "docflows", DocflowType, DocflowId}.Concat(more).ToArray();
        }
    }
}
