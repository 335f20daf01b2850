namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    /// <summary>
    /// Cryptography types known to LandaNex; None means no cryptography.
    /// </summary>
    public enum LandaNexCryptographyType
    {
        None,
        Capicom,
        CryptoApi
    }
}
