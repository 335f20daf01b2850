/*
 * Updates an ISfrReportDC's documents from checked contents keyed by CheckDocument; unlike
 * IDocumentsContentsUpdater, it is not generic and takes no warrant flag.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISfrReportDocumentsContentsUpdater
    {
        void UpdateContentsFor([NotNull] ISfrReportDC dc, [NotNull] Dictionary<CheckDocument, IDataWithSize> checkedDocs);
    }
}
