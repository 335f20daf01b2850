/*
 * Produces IAuthorizationDataRequester instances; Create takes no arguments and is annotated
 * non-null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public interface IAuthorizationDataRequesterFactory
    {
        [NotNull] IAuthorizationDataRequester Create();
    }
}
