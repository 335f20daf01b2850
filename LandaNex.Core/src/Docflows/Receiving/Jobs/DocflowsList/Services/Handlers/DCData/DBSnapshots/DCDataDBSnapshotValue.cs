/*
 * Immutable holder for a DC's last change time in UTC, which the snapshot compares against
 * incoming docflows.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public class DCDataDBSnapshotValue
    {
        public DCDataDBSnapshotValue(DateTime lastChangeDateTimeUTC)
        {
            LastChangeDateTimeUTC = lastChangeDateTimeUTC;
        }

        public DateTime LastChangeDateTimeUTC { get; }
    }
}
