using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters
{
    /// <summary>
    /// Fetches every docflow for one request by paging through the client in fixed-size batches
    /// until an empty batch comes back.
    /// </summary>
    public class LandaNexDocflowsListRequester : IKELiteDocflowsListRequester
    {
        public LandaNexDocflowsListRequester([NotNull] IKELiteDocflowsListClient client)
        {
            this.client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public List<LandaNexDocflow> Request(LandaNexDocflowsListRequest request)
        {
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            var result = new List<LandaNexDocflow>();
            while(true)
            {
                // Skip equals the count received so far. For 2500 docflows the calls use skip 0,
                // 1000, 2000 and 2500, and the fourth returns nothing, so a short batch still
                // triggers one more call.
                var response = RequestBatch(request, result.Count);
                // Only an empty batch ends the loop, so fetching continues for as long as the
                // client keeps returning docflows.
                if (response.Docflows.Length == 0)
                    break;
                result.AddRange(response.Docflows);
            }
            return result;
        }

        private LandaNexDocflowsList RequestBatch(LandaNexDocflowsListRequest request, int skip)
        {
            // When any timestamp is set the date window is ignored. Otherwise the date bounds are
            // sent, and they may be null.
            if (request.HasTimestamp)
                return client.GetDocflowsList(request.Account, request.DocflowType, request.TimestampFrom, request.TimestampTo, skip, batchSize);
            return client.GetDocflowsList(request.Account, request.DocflowType, request.LastChangeDateTimeUTCFrom, request.LastChangeDateTimeUTCTo, skip, batchSize);
        }

        private readonly IKELiteDocflowsListClient client;
        private const int batchSize = 1000;
    }
}
