/*
 * Receives a date confirmation from an ExternPackage for a Stat report container and returns a
 * container; the certificate may be null. The interface is marked obsolete, so every use draws a
 * compiler warning.
 */
using System;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    [Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public interface IStatDateConfirmationReceiver
    {
        IStatReportDC Receive(
            [NotNull] IStatReportDC dc,
            ExternPackage package,
            DateTime packageDateTime,
            [CanBeNull] Certificate x509Certificate);
    }
}
