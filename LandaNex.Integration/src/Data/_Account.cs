/*
 * Old-style dual COM interface, marked OldCOMType, for an account. It exposes a server name,
 * login, title, a disabled flag, its organizations as an untyped collection, and a method
 * returning its certificate.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    [OldCOMType]
    [Guid("4CC18EA2-72B6-4ce5-85DB-9E880B38F13A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _Account
    {
        _Certificate GetCertificate();
        string ServerName { get; }
        string Login { get; }
        string Title { get; }
        bool Disabled { get; }
        ICollection Organizations { get; }
    }
}
