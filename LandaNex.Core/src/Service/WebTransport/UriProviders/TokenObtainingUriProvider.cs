/*
 * Supplies the obtain-token-by-au address for an account. It uses the service description's link
 * with that relation, or else a default address in which the server name and the account's abonent
 * and user ids are filled in.
 */
using System.Web;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public class TokenObtainingUriProvider : UriWithAccountQueryDataProviderBase, ITokenObtainingUriProvider
    {
        public TokenObtainingUriProvider([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever)
            : base(keHttpServiceDescriptionRetriever, "/rels/auth/obtain-token-by-au", "https://{serverName}/keservice/gettokenbyau?abonent={abonId}&user={userId}")
        {
        }
    }
}
