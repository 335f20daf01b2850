/*
 * Client contract: AuthByCert sends certificate bytes and ApproveCert sends a decrypted key, each
 * to a given href.
 */
namespace KE.API.Auth.Sid
{
    public interface IAuthV5Client
    {
        AuthByCertResponse AuthByCert(string authServiceHref, byte[] certificate);
        ApproveCertResponse ApproveCert(string approveCertHref, byte[] decryptedKey);
    }
}
