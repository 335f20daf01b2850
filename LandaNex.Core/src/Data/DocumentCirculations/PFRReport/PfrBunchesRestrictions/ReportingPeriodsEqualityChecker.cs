/*
 * Requires all bunches to share one reporting period by comparing the end dates of their periods
 * through the generic equality checker base. A bunch without a period compares as
 * DateTime.MinValue, so it differs from every bunch that has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class ReportingPeriodsEqualityChecker : PfrBunchesParametersEqualityChecker<DateTime>
    {
        public ReportingPeriodsEqualityChecker()
            : base(bunch => bunch.ReportingPeriod != null
                                ? bunch.ReportingPeriod.End
                                : DateTime.MinValue,
            GetParamText,
            "Отчетные периоды всех пачек должны совпадать",
            "Отличаются отчетные периоды у пачки ({0}) и\nу большинства пачек в комплекте ({1})")
        {
        }

        private static string GetParamText(IList<IPfrBunchDescriptor> bunches, IPfrBunchDescriptor bunch)
        {
            // The descriptor is chosen from the types of the whole set, resolved again from each
            // form name, not from this bunch alone. A missing period is shown as "отсутствует".
            var periodDescriptor = PfrBunchesToPeriodDescriptorResolver.GetPeriodDescriptor(bunches.Select(b => pfrBunchTypeResolver.GetPfrBunchType(b.FormName)).ToList());
            LandaNexDatePeriod period = bunch.ReportingPeriod;
            return period != null ? periodDescriptor.GetDescription(period) : "отсутствует";
        }

        private static readonly PfrBunchTypeResolver pfrBunchTypeResolver = new PfrBunchTypeResolver();
    }
}
