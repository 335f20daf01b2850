/*
 * A job bound to one DC by id. GetDC must return the DC while FindDC may return null; both resolve
 * it through a supplied DC manager.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IDCJob : IJob
    {
        [NotNull]
        TDC GetDC<TDC>([NotNull] IDCManager dcManager) where TDC : IDC;

        [CanBeNull]
        TDC FindDC<TDC>([NotNull]IDCManager dcManager) where TDC : IDC;

        Guid DCId { get; }
    }
}
