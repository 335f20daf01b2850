/*
 * Lists the encryption schemes a content may use, including none.
 */
namespace TelnoVik.GARLENOR.Channel.Format4
{
    public enum EncryptionType
    {
        None,
        CryptoApi,
        Capicom,
        GprCrypt
    }
}
