/*
 * Serializer for CheckProtocolCollection built on DocumentSerializer, with a null logger passed to
 * its base.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckProtocolCollectionSerializer : DocumentSerializer<CheckProtocolCollection>
    {
        public CheckProtocolCollectionSerializer()
            : base((ILog)null)
        {
        }
    }
}
