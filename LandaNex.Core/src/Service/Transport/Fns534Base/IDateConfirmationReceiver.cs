/*
 * Handles a date confirmation that arrives in an ExternPackage for a docflow container, given the
 * package id and time; the certificate may be null. The in TDC modifier lets a receiver for the
 * IFns534DC base serve derived containers.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public interface IDateConfirmationReceiver<in TDC>
        where TDC : IFns534DC
    {
        void ReceiveDateConfirmation(
            [NotNull] ExternPackage package,
            Guid packageId,
            DateTime packageDateTime,
            [NotNull] TDC dc,
            [CanBeNull] Certificate certificate);
    }
}
