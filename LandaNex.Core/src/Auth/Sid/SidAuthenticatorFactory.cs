/*
 * Creates a session-id authenticator for each server account, handing every one the same requester
 * and auth type detector given to this factory, so all authenticators it creates share those two
 * objects.
 */
using System;
using KE.API.Auth.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public class SidAuthenticatorFactory : ISidAuthenticatorFactory
    {
        public SidAuthenticatorFactory(
            [NotNull] IAuthTypeDetector authTypeDetector,
            [NotNull] ISidRequester sidRequester)
        {
            this.authTypeDetector = authTypeDetector ?? throw new ArgumentNullException(nameof(authTypeDetector));
            this.sidRequester = sidRequester ?? throw new ArgumentNullException(nameof(sidRequester));
        }

        public ISidAuthenticator CreateFor(IServerAccount serverAccount)
        {
            // Checked here so the failure names serverAccount before any authenticator is built.
            if(serverAccount == null)
                throw new ArgumentNullException(nameof(serverAccount));
            return new SidAuthenticator(serverAccount, sidRequester, authTypeDetector);
        }

        private readonly IAuthTypeDetector authTypeDetector;
        private readonly ISidRequester sidRequester;
    }
}
