/*
 * Runs FormVersionPeriodChecker.CheckBunches on one hand-built bunch descriptor and expects an
 * empty list of problems. The private Bunch class returns fixed values for every
 * IPfrBunchDescriptor member. Its ReportingPeriod and PfrRegistrationNumber are null, while it
 * still carries a form version and a format file name.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class FormVersionPeriodCheckerTests
    {
        /// <summary>An АДВ-6-2 bunch has no reporting period; its listed format version is checked without a period problem.</summary>
        [Fact]
        public void ABunchWithNoReportingPeriodPassesTheFormVersionCheck()
        {
            Assert.Empty(new FormVersionPeriodChecker().CheckBunches(new IPfrBunchDescriptor[] {new Bunch()}));
        }

        /// <summary>
        /// A fixed descriptor. Only ReportingPeriod and PfrRegistrationNumber are null; every other
        /// member returns a constant.
        /// </summary>
        private class Bunch : IPfrBunchDescriptor
        {
            public PfrBunchType PfrBunchType => PfrBunchType.Adv6_2;
            public string FormType => "ИСХД";
            public string CorrectionType => "1";
            public string FormName => "АДВ-6-2";
            public LandaNexDatePeriod ReportingPeriod => null;
            public int BunchNumber => 1;
            public string PfrRegistrationNumber => null;
            public int? FormVersion => 1102001;
            public string FormatFileName => "PFR-700-Y-2013-ORG-000-000-000000-DCK-00001-DPT-000000-DCK-00000.XML";
        }
    }
}
