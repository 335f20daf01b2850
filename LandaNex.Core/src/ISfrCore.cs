/*
 * A DC core for Sfr reports that creates a DC from one document bunch, wrapped in a non-null
 * DCCreationResult, and removes it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface ISfrCore : IDCCore
    {
        [NotNull] DCCreationResult<ISfrReportDC> CreateDCFromFile([NotNull] IDocumentProxy bunch);

        void RemoveDC([NotNull] ISfrReportDC dc);
    }
}
