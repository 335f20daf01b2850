/*
 * A package receiver that also handles a date confirmation package for an Fss container at the
 * given package time.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public interface IFssReportPackageReceiver : IPackageReceiver
    {
        void ReceiveDateConfirmation([NotNull] Package package, DateTime packageDateTime, [NotNull] IFssDC dc);
    }
}
