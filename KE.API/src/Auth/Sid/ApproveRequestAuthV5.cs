/*
 * Value pair of an encrypted key and a link, both held as public fields.
 */
namespace KE.API.Auth.Sid
{
    public struct ApproveRequestAuthV5
    {
        public byte[] EncryptedKey;

        public LinkV5 Link;
    }
}
