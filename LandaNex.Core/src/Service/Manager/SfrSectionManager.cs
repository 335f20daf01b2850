/*
 * Rebuilds the section tree of an SFR report document from parsed document data. Existing section
 * infos are removed through the hibernate service and the report's collection is emptied. Then
 * each parsed section and its subsections get new info objects tied to the report and the section.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SfrSectionManager : ISfrSectionManager
    {
        public SfrSectionManager([NotNull] INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
        }

        public void AddSectionsToDocument(LandaNexSfrDocument landaNexSfrDocument, SfrReportDocument report)
        {
            if (landaNexSfrDocument == null)
                throw new ArgumentNullException(nameof(landaNexSfrDocument));
            if (report == null)
                throw new ArgumentNullException(nameof(report));
            // Old sections are cleared first, so repeating the call replaces the sections rather
            // than duplicating them.
            ClearSectionsFromSfrReportDocument(report);
            foreach (var section in landaNexSfrDocument.Sections)
            {
                var sectionInfo = new SfrSectionInfo(report, section);
                foreach (var subsection in section.Subsections)
                    new SfrSubsectionInfo(sectionInfo, subsection);
            }
        }

        public void RemoveSection(SfrSectionInfo sectionInfo)
        {
            if (sectionInfo == null)
                throw new ArgumentNullException(nameof(sectionInfo));
            hibernateService.Remove(sectionInfo);
        }

        private void ClearSectionsFromSfrReportDocument(SfrReportDocument report)
        {
            foreach (var sectionInfo in report.SfrSectionInfos)
                RemoveSection(sectionInfo);
            // Removing the stored rows does not empty the in-memory collection, so it is cleared
            // here as well.
            report.SfrSectionInfos.Clear();
        }

        private readonly INHibernateService hibernateService;
    }
}
