/*
 * Account query URI provider kept as a distinct type; it has no added members.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public interface ITokenObtainingUriProvider : IUriWithAccountQueryDataProvider
    {
    }
}
