using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.Licencing
{
    /// <summary>
    /// Reads the licence setting into the config object; the provider uses its DeSerializeSafely
    /// and treats a null result as "nothing unlocked".
    /// </summary>
    public class LicenceSupplementaryXsltInfoConfigSerializer : DocumentSerializer<LicenceSupplementaryXsltInfoConfig>, ILicenceSupplementaryXsltInfoConfigSerializer
    {
        public LicenceSupplementaryXsltInfoConfigSerializer() : base(null)
        {
        }
    }
}
