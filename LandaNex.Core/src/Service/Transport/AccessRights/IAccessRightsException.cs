/*
 * Ties access-rights errors to the COM interop _Exception interface, adding no members.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public interface IAccessRightsException : _Exception
    {
    }
}
