/*
 * Two request kinds. Default enum numbering makes FromMark 0 and ForPeriod 1.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public enum RequestType
    {
        FromMark,
        ForPeriod
    }
}
