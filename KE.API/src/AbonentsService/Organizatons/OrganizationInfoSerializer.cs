/*
 * Serializer for OrganizationInfo documents that passes no logger to DocumentSerializer and sets
 * its Encoding to UTF-8.
 */
using System.Text;

using KE.API;
using KE.API.AbonentsService.Organizatons;
using KE.API.Tools.Http;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace KE.API.AbonentsService.Organizatons
{
    internal class OrganizationInfoSerializer : DocumentSerializer<OrganizationInfo>
    {
        public OrganizationInfoSerializer() : base((ILog)null)
        {
            Encoding = Encoding.UTF8;
        }
    }
}
