/*
 * Records the sections and subsections of an SFR report document as a parent-child pair of
 * persisted entities. Each constructor that takes source data gives the new object a fresh Guid,
 * copies values from the parsed section or subsection, and then adds the object to its parent's
 * collection, so constructing also attaches. The parameterless constructors are for NHibernate and
 * leave Id empty.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using JetBrains.Annotations;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrSectionInfo
    {
        [OnlyForNHibernate]
        public SfrSectionInfo()
        {
        }

        public SfrSectionInfo([NotNull] ISfrReportDocument sfrReportDocument, [NotNull] LandaNexSfrDocumentSection section)
        {
            Id = Guid.NewGuid();

            Gfv = section.Gfv;
            FormName = section.ShortFormName;

            Document = sfrReportDocument;
            // Nothing checks for duplicates, so building two infos from the same section adds two
            // entries.
            sfrReportDocument.SfrSectionInfos.Add(this);
        }

        public int Gfv { get; set; }
        public string FormName { get; set; }

        public Guid Id { get; set; }
        public ISfrReportDocument Document { get; set; }

        /// <summary>
        /// Initialized even under the NHibernate constructor, so subsection constructors can add to
        /// it without a null check.
        /// </summary>
        public IList<SfrSubsectionInfo> SfrSubsectionInfo { get; set; } = new List<SfrSubsectionInfo>();
    }

    public class SfrSubsectionInfo
    {
        [OnlyForNHibernate]
        public SfrSubsectionInfo()
        {
        }

        public SfrSubsectionInfo([NotNull] SfrSectionInfo section, [NotNull] LandaNexSfrDocumentSubsection subsection)
        {
            Id = Guid.NewGuid();

            SectionInfo = section;

            CorrectionType = subsection.CorrectionType;
            CorrectionNumber = subsection.CorrectionNumber;
            // A missing period gives null for both bounds rather than throwing.
            CorrectionPeriodBegin = subsection.CorrectionPeriod?.Begin;
            CorrectionPeriodEnd = subsection.CorrectionPeriod?.End;
            PeriodBegin = subsection.AccountingPeriod?.Begin;
            PeriodEnd = subsection.AccountingPeriod?.End;

            section.SfrSubsectionInfo.Add(this);
        }

        public string CorrectionType { get; set; }
        public string CorrectionNumber { get; set; }
        public DateTime? PeriodBegin { get; set; }
        public DateTime? PeriodEnd { get; set; }
        public DateTime? CorrectionPeriodBegin { get; set; }
        public DateTime? CorrectionPeriodEnd { get; set; }

        public Guid Id { get; set; }
        public SfrSectionInfo SectionInfo { get; set; }
    }
}
