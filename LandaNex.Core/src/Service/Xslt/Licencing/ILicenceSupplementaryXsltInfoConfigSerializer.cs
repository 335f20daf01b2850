/*
 * Document serializer fixed to LicenceSupplementaryXsltInfoConfig; it declares nothing beyond the
 * generic base.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.Licencing
{
    public interface ILicenceSupplementaryXsltInfoConfigSerializer : IDocumentSerializer<LicenceSupplementaryXsltInfoConfig>
    {
    }
}
