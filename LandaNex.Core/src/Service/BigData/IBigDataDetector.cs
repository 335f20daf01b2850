/*
 * Decides from a byte count alone whether data counts as big.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public interface IBigDataDetector
    {
        bool IsBig(long bytesCount);
    }
}
