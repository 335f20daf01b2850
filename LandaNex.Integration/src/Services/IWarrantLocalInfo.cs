/*
 * Read-only record of the warrant settings for one account, Inn and Kpp triple; only
 * WarrantContent may be null.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [ComVisible(false)]
    public interface IWarrantLocalInfo
    {
        [NotNull]
        string AccountId { get; }

        [NotNull]
        string Inn { get; }

        [NotNull]
        string Kpp { get; }

        bool NeedWarrantFlag { get; }

        [CanBeNull]
        byte[] WarrantContent { get; }
    }
}
