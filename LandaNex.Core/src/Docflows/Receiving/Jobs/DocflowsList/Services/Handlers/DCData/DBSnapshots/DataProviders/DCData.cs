/*
 * One row read from a DC table: the DC id, its last change time in UTC, and which table supplied
 * it.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public class DCData
    {
        public DCDataSource DataSource { get; set; }
        public Guid DCId { get; set; }
        public DateTime LastChangeDateTimeUTC { get; set; }
    }
}
