/*
 * Three access levels with implicit values: Send 0, Edit 1, Read 2.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public enum AccessRights
    {
        Send,

        Edit,

        Read,
    }
}
