/*
 * Turns a batch of list requests into a single ordered docflow list. All request results are
 * chained into one sequence. Docflows that the database already holds in a more relevant form are
 * dropped, then repeats of the same docflow are collapsed to the most recently changed copy, and
 * the survivors are sorted. Each stage is timed under its own logger name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters;
using static TelnoVik.GARLENOR.LandaNex.Core.Tool.Performance;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services
{
    public class LandaNexDocflowsListService : IKELiteDocflowsListService
    {
        public LandaNexDocflowsListService(
            [NotNull] IKELiteDocflowsListRequester docflowsListRequester,
            [NotNull] IKELiteDocflowsExistingInDBRemover docflowsExistingInDBRemover,
            [NotNull] IKELiteDocflowsDuplicatesRemover docflowsDuplicatesRemover,
            [NotNull] IKELiteDocflowsListSorter sorter)
        {
            this.docflowsListRequester = docflowsListRequester ?? throw new ArgumentNullException(nameof(docflowsListRequester));
            this.docflowsExistingInDBRemover = docflowsExistingInDBRemover ?? throw new ArgumentNullException(nameof(docflowsExistingInDBRemover));
            this.docflowsDuplicatesRemover = docflowsDuplicatesRemover ?? throw new ArgumentNullException(nameof(docflowsDuplicatesRemover));
            this.sorter = sorter ?? throw new ArgumentNullException(nameof(sorter));
        }

        public List<LandaNexDocflow> GetDocflowsList(IEnumerable<LandaNexDocflowsListRequest> requests)
        {
            if(requests == null)
                throw new ArgumentNullException(nameof(requests));
            var docflows = RequestDocflowsList(requests);
            // Fetching and preparation are timed separately. Any deferred work left in the fetched
            // sequence is actually performed inside PrepareResult.
            return PrepareResult(docflows);
        }

        private IEnumerable<LandaNexDocflow> RequestDocflowsList(IEnumerable<LandaNexDocflowsListRequest> requests)
        {
            using(Logger("LandaNexDocflowsListService.RequestDocflowsList").Measure())
            {
                var result = Enumerable.Empty<LandaNexDocflow>();
                foreach(var request in requests)
                {
                    // Each Request call runs when the loop reaches it, inside this timed block.
                    // Only the concatenation of the results is deferred.
                    result = result.Concat(docflowsListRequester.Request(request));
                }
                return result;
            }
        }

        private List<LandaNexDocflow> PrepareResult(IEnumerable<LandaNexDocflow> source)
        {
            using(Logger("LandaNexDocflowsListService.PrepareResult").Measure())
            {
                var result = source;
                // Runs before duplicate removal, so every copy of a docflow is checked against the
                // database. Copies the database outranks are dropped, and the newest remaining
                // copy then survives deduplication.
                result = docflowsExistingInDBRemover.RemoveLessRelevantFrom(result);
                result = docflowsDuplicatesRemover.RemoveFrom(result);
                // Sorting comes last because the deduplicated set yields items in its map's order.
                result = sorter.Sort(result);
                // ToList materializes the chained sequence inside this timed block, so deferred
                // filtering and sorting are counted here.
                return result.ToList();
            }
        }

        private readonly IKELiteDocflowsListRequester docflowsListRequester;
        private readonly IKELiteDocflowsExistingInDBRemover docflowsExistingInDBRemover;
        private readonly IKELiteDocflowsDuplicatesRemover docflowsDuplicatesRemover;
        private readonly IKELiteDocflowsListSorter sorter;
    }
}
