namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    /// <summary>
    /// Encryption identifiers, kept as strings on LandaNexDocument.EncryptionType.
    /// </summary>
    public static class EncryptionType
    {
        public static string None { get; } = "urn:encryption:none";
        public static string CryptoApi { get; } = "urn:encryption:crypto-api";
    }
}
