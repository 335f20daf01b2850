using KE.API.Auth.Common;

namespace KE.API.Auth.Tools
{
    /// <summary>
    /// The credentials of the authorization data that the given scheme uses.
    /// </summary>
    public interface IAuthorizationDataCredentialsGetter
    {
        string GetCredentials(AuthorizationData authorizationData, AuthType authType);
    }
}
