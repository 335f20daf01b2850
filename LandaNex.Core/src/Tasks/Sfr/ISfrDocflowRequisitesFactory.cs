/*
 * Builds Requisites from an ISfrReportDC; the result is annotated CanBeNull, so callers must
 * handle null.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISfrDocflowRequisitesFactory
    {
        [CanBeNull]
        Requisites CreateOrDefault([NotNull] ISfrReportDC dc);
    }
}
