namespace KE.API.TransportObjects
{
    /// <summary>
    /// How the content of a transport package document is encrypted.
    /// </summary>
    public enum ExternEncryptionEnum
    {
        None,
        GostCipher
    }
}
