/*
 * Two data sources. Default enum numbering makes BadDCInfosTable 0 and DCsTable 1.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public enum DCDataSource
    {
        BadDCInfosTable,
        DCsTable
    }
}
