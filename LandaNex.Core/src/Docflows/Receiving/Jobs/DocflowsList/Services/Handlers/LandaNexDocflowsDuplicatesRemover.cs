/*
 * Collapses a docflow sequence to one entry per docflow key by pouring it into a fresh set from
 * the factory.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Sets;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public class LandaNexDocflowsDuplicatesRemover : IKELiteDocflowsDuplicatesRemover
    {
        public LandaNexDocflowsDuplicatesRemover([NotNull] IKELiteDocflowsSetFactory setFactory)
        {
            this.setFactory = setFactory ?? throw new ArgumentNullException(nameof(setFactory));
        }

        public IEnumerable<LandaNexDocflow> RemoveFrom(IEnumerable<LandaNexDocflow> docflowsList)
        {
            if(docflowsList == null)
                throw new ArgumentNullException(nameof(docflowsList));
            // A new set per call, so state never carries over between calls.
            var resultSet = setFactory.Create();
            // The loop runs at call time and fully enumerates the input, which forces any deferred
            // filtering or concatenation upstream.
            foreach(var docflow in docflowsList)
                resultSet.Put(docflow);
            // Returns the set itself, whose enumeration order follows the set's internal map
            // rather than the input.
            return resultSet;
        }

        private readonly IKELiteDocflowsSetFactory setFactory;
    }
}
