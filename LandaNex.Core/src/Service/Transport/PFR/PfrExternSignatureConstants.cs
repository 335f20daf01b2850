/*
 * Holds one shared ExternSignatureInfo that pairs the Format4 chief signature type with the chief
 * signer value, for reuse wherever a chief signature is described.
 */
using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public static class PfrExternSignatureConstants
    {
        public static readonly ExternSignatureInfo Chief = new ExternSignatureInfo(PFRFormat4Constants.SignatureTypes.Chief, ExternSignerEnum.Chief);
    }
}
