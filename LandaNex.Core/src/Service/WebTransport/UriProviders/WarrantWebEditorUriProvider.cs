/*
 * Supplies the warrant web editor address under the "warrant-web-editor" link relation. Its
 * default template points at LoginLite.ashx, with placeholders for server name, inn, kpp and
 * thumbprint.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public class WarrantWebEditorUriProvider : UriWithAccountAndInnKppQueryDataProviderBase, IWarrantWebEditorUriProvider
    {
        public WarrantWebEditorUriProvider([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever)
            : base(keHttpServiceDescriptionRetriever, "warrant-web-editor", "https://{serverName}/LoginLite.ashx?inn={inn}&kpp={kpp}&tp={thumbprint}")
        {
        }
    }
}
