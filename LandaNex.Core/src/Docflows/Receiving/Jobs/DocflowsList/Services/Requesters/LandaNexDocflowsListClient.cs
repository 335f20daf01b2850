/*
 * Fetches one page of docflows for an account from the API, either by a last-change window or by
 * timestamp strings. Both overloads check the account and type, turn the type string into the
 * API's type through the type converter, and get a client for the account. They then call it with
 * the account key, the bounds, skip and take, and convert the result with the list converter. The
 * three dependencies are set once in the constructor and shared by both overloads; no other state
 * is kept.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Docflows;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters
{
    /// <summary>
    /// Wraps the API docflows client and converts the type name and the response on both overloads.
    /// </summary>
    public class LandaNexDocflowsListClient : IKELiteDocflowsListClient
    {
        public LandaNexDocflowsListClient(
            [NotNull] IKELiteApiClientFactory apiClientFactory,
            [NotNull] IDocflowTypeConverter docflowTypeConverter,
            [NotNull] IDocflowsListDtoToLandanexDocflowsListConverter docflowListConverter)
        {
            // Each dependency is checked here, so a missing one fails at construction rather than
            // on the first request.
            this.apiClientFactory = apiClientFactory ?? throw new ArgumentNullException(nameof(apiClientFactory));
            this.docflowTypeConverter = docflowTypeConverter ?? throw new ArgumentNullException(nameof(docflowTypeConverter));
            this.docflowListConverter = docflowListConverter ?? throw new ArgumentNullException(nameof(docflowListConverter));
        }

        /// <summary>
        /// Lists by the last-change window in UTC, where a null bound is passed through as is.
        /// </summary>
        public LandaNexDocflowsList GetDocflowsList(IAccount account, string docflowType, DateTime? lastChangeDateTimeUTCFrom, DateTime? lastChangeDateTimeUTCTo, long? skip, int? take)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(docflowType == null)
                throw new ArgumentNullException(nameof(docflowType));
            // The type string is converted before the call, while skip and take go through
            // unchanged, so paging is left to the API.
            var docflowsList = GetClient(account).GetDocflowsList(account.GetAccountKey(), docflowTypeConverter.ToDocflowType(docflowType), lastChangeDateTimeUTCFrom, lastChangeDateTimeUTCTo, skip, take);
            return docflowListConverter.Convert(docflowsList);
        }

        /// <summary>
        /// Lists by timestamps, which are handed over as opaque strings.
        /// </summary>
        public LandaNexDocflowsList GetDocflowsList(IAccount account, string docflowType, string timestampFrom, string timestampTo, long? skip, int? take)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(docflowType == null)
                throw new ArgumentNullException(nameof(docflowType));
            // Only the account and type are null-checked; the timestamp bounds go straight to the
            // client as given.
            var docflowsList = GetClient(account).GetDocflowsList(account.GetAccountKey(), docflowTypeConverter.ToDocflowType(docflowType), timestampFrom, timestampTo, skip, take);
            return docflowListConverter.Convert(docflowsList);
        }

        /// <summary>
        /// Gets a fresh client from the factory on every call, per account.
        /// </summary>
        private IDocflowsClient GetClient(IAccount account)
        {
            // Both overloads call this only after their argument checks, so the factory never
            // receives a null account.
            return apiClientFactory.CreateFor(account).V1.DocflowsClient;
        }

        private readonly IKELiteApiClientFactory apiClientFactory;
        private readonly IDocflowTypeConverter docflowTypeConverter;
        private readonly IDocflowsListDtoToLandanexDocflowsListConverter docflowListConverter;
    }
}
