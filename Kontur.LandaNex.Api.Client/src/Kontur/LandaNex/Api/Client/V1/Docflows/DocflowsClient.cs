/*
 * Reads the docflows of an account: one docflow by its full DocflowKey route, or a list filtered
 * by type and by a window of change. The window is given either as UTC dates or as server
 * timestamp strings. Each public list overload turns its bounds into pairs of query name and value
 * and passes them to one private method, which builds the query.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Docflows
{
    /// <summary>
    /// The docflows of an account as the server sees them.
    /// </summary>
    public class DocflowsClient : ApiClientBase, IDocflowsClient
    {
        public DocflowsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public DocflowDTO GetDocflow([NotNull] DocflowKey docflowKey)
        {
            if(docflowKey == null)
                throw new ArgumentNullException(nameof(docflowKey));
            return ClientProxy.Get<DocflowDTO>(Route(docflowKey.ToRouteSegments()));
        }

        [NotNull]
        public DocflowsListDTO GetDocflowsList([NotNull] IAccountKey accountKey, DocflowType docflowType, DateTime? lastChangeDateTimeUtcFrom, DateTime? lastChangeDateTimeUtcTo, long? skip, int? take)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // Each DateTime? goes out in the round-trip "o" format, and a null bound stays null
            // through the ?. operator.
            return GetDocflowsList(accountKey, docflowType, ("lastChangeDateTimeUtcFrom", lastChangeDateTimeUtcFrom?.ToString("o")), ("lastChangeDateTimeUtcTo", lastChangeDateTimeUtcTo?.ToString("o")), skip, take);
        }

        [NotNull]
        public DocflowsListDTO GetDocflowsList([NotNull] IAccountKey accountKey, DocflowType docflowType, [CanBeNull] string timestampFrom, [CanBeNull] string timestampTo, long? skip, int? take)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // The timestamp strings are passed on exactly as the caller gave them.
            return GetDocflowsList(accountKey, docflowType, ("timestampFrom", timestampFrom), ("timestampTo", timestampTo), skip, take);
        }

        /// <summary>
        /// This method does no null check of its own and relies on the public overloads for that.
        /// </summary>
        private DocflowsListDTO GetDocflowsList(IAccountKey accountKey, DocflowType docflowType, (string, string) from, (string, string) to, long? skip, int? take)
        {
            // The query goes in this order: docflowType, the two bounds, skip, take. The enum is
            // sent as its member name, for example FssReport. A null skip or take gives a null
            // value.
            var uri = WithQuery(Route("accounts", accountKey, "docflows"), ("docflowType", docflowType.ToString()), from, to, ("skip", skip?.ToString()), ("take", take?.ToString()));
            return ClientProxy.Get<DocflowsListDTO>(uri);
        }
    }
}
