/*
 * Builds the docflow description sent for an SFR report DC. The report's form, found by its GFV,
 * decides the shape of the description. A form without sections gives a description built from the
 * report-level accounting period and correction type. A form with sections gives comma-joined
 * lists with one entry per subsection across all sections, and the injected converters turn
 * correction types and dates into the strings the description carries.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocflowDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrReportDescriptionFactory : IDocflowDescriptionFactory<SfrReportDocflowDescription, ISfrReportDC>
    {
        public SfrReportDescriptionFactory(
            [NotNull] ISfrCorrectionTypeConverter sfrCorrectionTypeConverter,
            [NotNull] IKELiteFormGetter formGetter,
            [NotNull] ISfrDescriptionDateTimeConverter sfrDescriptionDateTimeConverter)
        {
            this.sfrCorrectionTypeConverter = sfrCorrectionTypeConverter ?? throw new ArgumentNullException(nameof(sfrCorrectionTypeConverter));
            this.formGetter = formGetter ?? throw new ArgumentNullException(nameof(formGetter));
            this.sfrDescriptionDateTimeConverter = sfrDescriptionDateTimeConverter ?? throw new ArgumentNullException(nameof(sfrDescriptionDateTimeConverter));
        }

        public SfrReportDocflowDescription CreateDescription([NotNull] ISfrReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var report = dc.GetReport();
            if(!formGetter.GetFormForGFV(report.Gfv).HasSections)
                return CreateForDocumentWithoutSections(dc, report);

            return CreateForDocumentWithSections(dc, report);
        }

        private SfrReportDocflowDescription CreateForDocumentWithSections(ISfrReportDC dc, ISfrReportDocument report)
        {
            var sectionInfos = report.SfrSectionInfos;
            // Only an empty section list is rejected. Sections that exist but have no subsections
            // pass this check and simply add nothing to any list below.
            if(sectionInfos.Count == 0)
                throw new ArgumentException("При отправке произошла ошибка. Отчёт должен содержать хотя бы один подраздел.");

            // Subsections are flattened in section order, then subsection order. Every list below
            // is built from this same sequence, so position N refers to the same subsection in
            // each joined string.
            var subSectionInfos = sectionInfos.SelectMany(s => s.SfrSubsectionInfo).ToList();
            return new SfrReportDocflowDescription(
                dc.Organization.UpfrCode,
                report.SfrRegistrationNumber,
                dc.Organization.GetInnKpp().ToString(),
                report.Gfv.ToString(),
                string.Join(",", sectionInfos.SelectMany(s => s.SfrSubsectionInfo, (s, ss) => s.Gfv.ToString())),
                string.Join(",", subSectionInfos.Select(ss => sfrCorrectionTypeConverter.ToDcApiCorrectionType(ss.CorrectionType))),
                string.Join(",", subSectionInfos.Select(ss => ss.CorrectionNumber?.ToString() ?? "")),
                string.Join(",", subSectionInfos.Select(ss => sfrDescriptionDateTimeConverter.ConvertToIsoString(ss.PeriodBegin))),
                string.Join(",", subSectionInfos.Select(ss => sfrDescriptionDateTimeConverter.ConvertToIsoString(ss.PeriodEnd))),
                string.Join(",", subSectionInfos.Select(ss => sfrDescriptionDateTimeConverter.ConvertToIsoString(ss.CorrectionPeriodBegin))),
                string.Join(",", subSectionInfos.Select(ss => sfrDescriptionDateTimeConverter.ConvertToIsoString(ss.CorrectionPeriodEnd))));
        }

        private SfrReportDocflowDescription CreateForDocumentWithoutSections(ISfrReportDC dc, ISfrReportDocument report)
        {
            // Unlike the sectioned case, the report-level period dates and correction type go
            // through the OrDefault variants of the converters.
            return new SfrReportDocflowDescription(dc.Organization.UpfrCode,
                                                   report.SfrRegistrationNumber,
                                                   dc.Organization.GetInnKpp().ToString(),
                                                   report.Gfv.ToString(),
                                                   sfrDescriptionDateTimeConverter.ConvertToIsoStringOrDefault(report.AccountingPeriodBegin),
                                                   sfrDescriptionDateTimeConverter.ConvertToIsoStringOrDefault(report.AccountingPeriodEnd),
                                                   sfrCorrectionTypeConverter.ToDcApiCorrectionTypeOrDefault(report.CorrectionType));
        }

        private readonly ISfrCorrectionTypeConverter sfrCorrectionTypeConverter;
        private readonly IKELiteFormGetter formGetter;
        private readonly ISfrDescriptionDateTimeConverter sfrDescriptionDateTimeConverter;
    }
}
