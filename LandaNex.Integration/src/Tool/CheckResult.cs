/*
 * Internal enum of check outcomes, OK, Warning and Error, with fixed values 0 to 2.
 */
#region

using System.Diagnostics.CodeAnalysis;

#endregion

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    enum CheckResult
    {
        OK = 0,
        Warning = 1,
        Error = 2
    }
}
