/*
 * Shared metadata key names. The operator's name is stored under "UserFullname".
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public class CommonDCMetaNames
    {
        public const string MetaKeyOperatorName = "UserFullname";
    }
}
