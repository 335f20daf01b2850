/*
 * Serializer for CheckPfrDCPackage built on DocumentSerializer, passing a null logger to its base.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckPfrDCPackageSerializer : DocumentSerializer<CheckPfrDCPackage>
    {
        public CheckPfrDCPackageSerializer()
            : base((ILog)null)
        {
        }
    }
}
