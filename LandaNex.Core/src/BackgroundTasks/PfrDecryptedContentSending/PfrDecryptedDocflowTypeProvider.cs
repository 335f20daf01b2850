/*
 * Maps a DC to the API docflow type by its runtime interface: PFR report DCs and PFR letter DCs
 * each get their own type. Any other DC raises ApplicationException with its id. A DC implementing
 * both interfaces is reported as a PFR report, because that check comes first.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedDocflowTypeProvider : IPfrDecryptedDocflowTypeProvider
    {
        public DocflowType ExtractFrom(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(dc is IPFRReportDC)
                return DocflowType.PfrReport;
            if (dc is IPfrLetterDC)
                return DocflowType.PfrLetter;
            throw new ApplicationException($"Документооборот '{dc.Id}' не относится к типу ПФР");
        }
    }
}
