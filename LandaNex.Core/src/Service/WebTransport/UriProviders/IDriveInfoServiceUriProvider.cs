namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    /// <summary>
    /// Gives the address of the drive description service for an account.
    /// </summary>
    public interface IDriveInfoServiceUriProvider : IUriWithAccountQueryDataProvider
    {
    }
}
