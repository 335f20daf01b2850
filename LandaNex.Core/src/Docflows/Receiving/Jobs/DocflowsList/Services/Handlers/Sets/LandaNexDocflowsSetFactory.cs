/*
 * Creates empty docflow sets that share one key extractor.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Sets
{
    public class LandaNexDocflowsSetFactory : IKELiteDocflowsSetFactory
    {
        public LandaNexDocflowsSetFactory([NotNull] IDCKeyExtractor dcKeyExtractor)
        {
            this.dcKeyExtractor = dcKeyExtractor ?? throw new ArgumentNullException(nameof(dcKeyExtractor));
        }

        public IKELiteDocflowsSet Create()
        {
            // Each call returns a separate set, so a caller filling one set cannot affect another.
            return new LandaNexDocflowsSet(dcKeyExtractor);
        }

        private readonly IDCKeyExtractor dcKeyExtractor;
    }
}
