/*
 * Compression identifier strings; ExternCompressionTypeConverter maps each of the three onto the
 * external enum.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    public static class CompressionType
    {
        public static string None { get; } = "urn:compression:none";
        public static string PkZip { get; } = "urn:compression:pkzip";
        public static string Gzip { get; } = "urn:compression:gzip";
    }
}
