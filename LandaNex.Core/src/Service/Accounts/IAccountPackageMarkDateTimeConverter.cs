/*
 * Converts a package mark DateTime into another DateTime value.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountPackageMarkDateTimeConverter
    {
        DateTime Convert(DateTime mark);
    }
}
