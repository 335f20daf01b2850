/*
 * Describes to COM one stored record, keyed by account id, Inn and Kpp, that holds a need-warrant
 * flag and optional warrant content as a collection wrapper.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{
    [ComVisible(true), Guid("D29D3ADB-AB89-4778-BDEE-67E682EA9E24"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWarrantLocalInfo
    {
        [NotNull]
        string AccountId { get; }

        [NotNull]
        string Inn { get; }

        [NotNull]
        string Kpp { get; }

        bool NeedWarrantFlag { get; }

        /// <summary>
        /// May be null, unlike the three key properties.
        /// </summary>
        [CanBeNull]
        ICollectionWrapper WarrantContent { get; }
    }
}
