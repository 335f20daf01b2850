/*
 * Lists the compression options for content: none, gzip or zip.
 */
namespace TelnoVik.GARLENOR.Channel.Format4
{
    public enum CompressionType
    {
        None,
        Gzip,
        Zip
    }
}
