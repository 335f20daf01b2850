/*
 * Check outcomes ranked OK, Warning and Error, with underlying values 0 to 2.
 */
using System.Xml.Serialization;

namespace TelnoVik.Formats.ProviderProtocol
{
    public enum CheckResult
    {
        OK,
        Warning,
        Error
    }
}
