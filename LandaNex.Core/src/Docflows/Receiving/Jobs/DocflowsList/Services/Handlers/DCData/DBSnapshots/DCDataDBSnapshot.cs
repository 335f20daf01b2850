/*
 * Reports whether the database already holds a record of a docflow that is at least as recent as
 * the given one. The docflow's key is extracted and looked up in a map built beforehand. A missing
 * entry means false; otherwise the last-change times are compared with a one-second tolerance.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public class DCDataDBSnapshot : IDCDataDBSnapshot
    {
        public DCDataDBSnapshot(
            [NotNull] IDCKeyExtractor dcKeyExtractor,
            [NotNull] IDCKeyToValueMap<DCDataDBSnapshotValue> map)
        {
            this.dcKeyExtractor = dcKeyExtractor ?? throw new ArgumentNullException(nameof(dcKeyExtractor));
            this.map = map ?? throw new ArgumentNullException(nameof(map));
        }

        public bool ContainsMoreRelevant(LandaNexDocflow docflow)
        {
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            var docflowKey = dcKeyExtractor.ExtractFrom(docflow);
            var dbValue = map.GetOrDefault(docflowKey);
            return dbValue != null && IsDCInDBRelevant(docflow, dbValue);
        }

        private bool IsDCInDBRelevant(LandaNexDocflow docflow, DCDataDBSnapshotValue value)
        {
            // Returns true when the incoming docflow is older than the stored one, equal to it, or
            // newer by less than one second. For example, stored 12:00:00.0 and incoming
            // 12:00:00.5 differ by 5,000,000 ticks, which is under 10,000,000, so the result is
            // true.
            return (docflow.LastChangeDateTimeUTC.Ticks - value.LastChangeDateTimeUTC.Ticks) < possibleTicksError;
        }

        private static readonly long possibleTicksError = TimeSpan.TicksPerSecond;
        private readonly IDCKeyExtractor dcKeyExtractor;
        private readonly IDCKeyToValueMap<DCDataDBSnapshotValue> map;
    }
}
