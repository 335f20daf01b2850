/*
 * Builds a DCDataDBSnapshot by reading every row from all configured data providers and keeping,
 * for each DC key, the value the comparer picks as the maximum. Rows from different providers that
 * share a key merge into one entry, so the snapshot spans all the tables read. Each Get rebuilds
 * the map from the database.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public class DCDataDBSnapshotProvider : IDCDataDBSnapshotProvider
    {
        public DCDataDBSnapshotProvider(
            [NotNull] IDCsDataProvider[] dcsDataProviders,
            [NotNull] IDCKeyExtractor dcKeyExtractor,
            [NotNull] IDCDataDBSnapshotValueComparer snapshotValueComparer)
        {
            this.dcsDataProviders = dcsDataProviders ?? throw new ArgumentNullException(nameof(dcsDataProviders));
            this.dcKeyExtractor = dcKeyExtractor ?? throw new ArgumentNullException(nameof(dcKeyExtractor));
            this.snapshotValueComparer = snapshotValueComparer ?? throw new ArgumentNullException(nameof(snapshotValueComparer));
        }

        public IDCDataDBSnapshot Get()
        {
            // CreateStorage runs in full inside the using block, so the measured time covers every
            // database read and the whole map build.
            using (Performance.Logger("DCDataDBSnapshotProvider.Get").Measure())
                return new DCDataDBSnapshot(dcKeyExtractor, CreateStorage());
        }

        private DCKeyToValueMap<DCDataDBSnapshotValue> CreateStorage()
        {
            var storage = new DCKeyToValueMap<DCDataDBSnapshotValue>();
            // SelectMany calls each provider in array order, and that provider's paged queries run
            // while this loop enumerates its rows.
            foreach (var dcData in dcsDataProviders.SelectMany(x => x.Get()))
            {
                var dcInDBKey = dcKeyExtractor.ExtractFrom(dcData);
                var dcInDBValue = new DCDataDBSnapshotValue(dcData.LastChangeDateTimeUTC);
                // The new value and whatever the map already holds for this key both go to the
                // comparer, and its pick is written back. A key seen in several rows therefore
                // ends with the comparer's maximum.
                var maxDCInDBValue = snapshotValueComparer.Max(dcInDBValue, storage.GetOrDefault(dcInDBKey));
                storage.Put(dcInDBKey, maxDCInDBValue);
            }
            return storage;
        }

        private readonly IDCsDataProvider[] dcsDataProviders;
        private readonly IDCKeyExtractor dcKeyExtractor;
        private readonly IDCDataDBSnapshotValueComparer snapshotValueComparer;
    }
}
