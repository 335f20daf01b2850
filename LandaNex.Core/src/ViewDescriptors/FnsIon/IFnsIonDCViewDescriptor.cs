/*
 * Declares the read-only view of an FNS ION circulation. It exposes status, service id and
 * description, request period, receive time, response format and the request's INN, KPP and
 * inspection code.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsIon
{
    public interface IFnsIonDCViewDescriptor : IDCViewDescriptor
    {
        FnsIonDCStatus Status { get; }

        /// <summary>
        /// Nullable, so a view may carry no service id.
        /// </summary>
        ushort? ServiceId { get; }

        string ServiceDescription { get; }

        DateTime BeginPeriod { get; }

        DateTime EndPeriod { get; }

        /// <summary>
        /// Nullable, so it holds null when no receive time is set.
        /// </summary>
        DateTime? ReceiveDateTime { get; }

        string ResponseFormat { get; }

        string RequestInn { get; }

        string RequestKpp { get; }

        string TerritorialInspCode { get; }
    }
}
