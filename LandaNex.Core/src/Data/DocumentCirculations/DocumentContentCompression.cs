/*
 * How stored document content is packed: not at all, with GZip, or with Zip.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public enum DocumentContentCompression
    {
        None,
        GZip,
        Zip
    }
}
