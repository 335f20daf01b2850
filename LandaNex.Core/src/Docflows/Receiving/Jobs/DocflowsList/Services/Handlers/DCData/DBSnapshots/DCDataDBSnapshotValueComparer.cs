/*
 * Picks the snapshot value with the later last-change time, rejecting a null first argument.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public class DCDataDBSnapshotValueComparer : IDCDataDBSnapshotValueComparer
    {
        public DCDataDBSnapshotValue Max(DCDataDBSnapshotValue x, DCDataDBSnapshotValue y)
        {
            if(x == null)
                throw new ArgumentNullException(nameof(x));
            // A null y yields x. Equal times also yield y, because only a strictly earlier y falls
            // back to x.
            if(y == null || y.LastChangeDateTimeUTC < x.LastChangeDateTimeUTC)
                return x;
            return y;
        }
    }
}
