using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    /// <summary>
    /// Builds the drive description address from the root description; the default template carries
    /// the server name.
    /// </summary>
    public class DriveInfoServiceUriProvider : UriWithAccountQueryDataProviderBase, IDriveInfoServiceUriProvider
    {
        public DriveInfoServiceUriProvider([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever)
            : base(keHttpServiceDescriptionRetriever, "drive", "https://{serverName}/drive/")
        {
        }
    }
}
