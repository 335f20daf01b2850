/*
 * Declares the read calls for docflows: fetch one docflow by its key, or list an account's
 * docflows of one type page by page. The change window is given either as UTC date-times or as
 * timestamp strings.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Docflows
{
    /// <summary>
    /// The two GetDocflowsList overloads differ only in the type of the window bounds. A call
    /// passing bare null for both bounds therefore matches both and is ambiguous at compile time,
    /// so one null needs a cast.
    /// </summary>
    public interface IDocflowsClient
    {
        /// <summary>
        /// GET {v1}/accounts/{accountKey}/organizations/{organizationId}/docflows/{docflowType}/{docflowId}
        /// </summary>
        [NotNull]
        DocflowDTO GetDocflow([NotNull] DocflowKey docflowKey);

        /// <summary>
        /// GET {v1}/accounts/{accountKey}/docflows?docflowType=..&amp;lastChangeDateTimeUtcFrom=..&amp;lastChangeDateTimeUtcTo=..&amp;skip=..&amp;take=.. (ISO 8601 times; arguments left out when null)
        /// </summary>
        [NotNull]
        DocflowsListDTO GetDocflowsList([NotNull] IAccountKey accountKey, DocflowType docflowType, DateTime? lastChangeDateTimeUtcFrom, DateTime? lastChangeDateTimeUtcTo, long? skip, int? take);

        /// <summary>
        /// GET {v1}/accounts/{accountKey}/docflows?docflowType=..&amp;timestampFrom=..&amp;timestampTo=..&amp;skip=..&amp;take=.. (arguments left out when null)
        /// </summary>
        [NotNull]
        DocflowsListDTO GetDocflowsList([NotNull] IAccountKey accountKey, DocflowType docflowType, [CanBeNull] string timestampFrom, [CanBeNull] string timestampTo, long? skip, int? take);
    }
}
