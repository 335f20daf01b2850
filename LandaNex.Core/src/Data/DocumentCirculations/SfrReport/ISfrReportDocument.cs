/*
 * Sfr report document contract: registration number, section infos, correction type, nullable
 * accounting period bounds and form name. It also provides content replacement and filename
 * correction.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    /// <summary>
    /// Документ, содержащий файлы отчетности (СЗВ-М, СНГВ) 
    /// </summary>
    public interface ISfrReportDocument : IHasGfvDocument, IInnKppProvider
    {
        /// <summary>
        /// Replaces the content with a new non-null document content, using the non-null section
        /// manager.
        /// </summary>
        void UpdateContent([NotNull] IDocumentContent newDocumentContent, [NotNull] ISfrSectionManager sectionManager);
        void SetCorrectedFilename();
        string SfrRegistrationNumber { get; }
        IList<SfrSectionInfo> SfrSectionInfos { get; }
        string CorrectionType { get; }
        DateTime? AccountingPeriodBegin { get; }
        DateTime? AccountingPeriodEnd { get; }
        string FormName { get; }
    }
}
