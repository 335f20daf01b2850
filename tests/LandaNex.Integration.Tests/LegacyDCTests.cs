/*
 * Exercises MNS report docflows made by the legacy cores. Each test starts the app through
 * TestAccount.Start, gets freshly initialized cores from Legacy and Simple, and shuts the app down
 * in finally. Reports come from installation.VatReport, which gives each call a new file id, so
 * one test can create several reports without duplicates. A docflow made by one core is also found
 * through the other.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.SimpleCore;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Legacy MNS report docflows through the legacy COM cores (_LandaNexCore, LandaNexSimpleCore): listed with their
    /// status, removed and their report read; the legacy core's failed incoming docflows are in
    /// DCManageAndBadDCTests.
    /// </summary>
    public class LegacyDCTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public LegacyDCTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void ANewLegacyReportIsListedUnchecked()
        {
            // The app is started before any legacy core is made, and it is shut down in finally so
            // the next test can start it again.
            var app = TestAccount.Start(installation.Host);
            try
            {
                var legacy = Legacy();
                var dc = legacy.CreateReportDC(installation.VatReport());
                Assert.Contains(legacy.GetActiveMNSReportDCs().Cast<_MNSReportDC>(), d => d.Id == dc.Id);
                // A separate simple core also lists the docflow the legacy core created.
                Assert.Contains(Simple().GetActiveMNSReportDCs().Cast<_MNSReportDC>(), d => d.Id == dc.Id);
                // A new report has not been checked, so its status text equals that of the
                // Unprocessed status from a fresh statuses adapter; the test compares the user
                // texts, not the status objects.
                Assert.Equal(new MNSReportDCStatusesCOMAdapter().Unprocessed.UserText, legacy.FindMNSReportDC(dc.Id).GetStatus().UserText);
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void ALegacyReportIsRemovedThroughEitherCore()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var legacy = Legacy();
                var dc = legacy.CreateReportDC(installation.VatReport());
                // After RemoveDC, FindMNSReportDC returns null for the removed id instead of
                // throwing.
                Assert.True(legacy.CanRemoveDC(dc));
                legacy.RemoveDC(dc);
                Assert.Null(legacy.FindMNSReportDC(dc.Id));

                var simple = Simple();
                // The simple core gets a report of its own, made from a new VatReport, and removes
                // it in the same way.
                var simpleDC = simple.CreateReportDC(installation.VatReport());
                Assert.True(simple.CanRemoveDC(simpleDC));
                simple.RemoveDC(simpleDC);
                Assert.Null(simple.FindMNSReportDC(simpleDC.Id));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// The report with its metadata and readable text. A legacy report gets no provider protocol, confirmation or
        /// protocol: it is not sent (its send task reads an FNS 534 docflow), and the news jobs of its packages receive
        /// nothing ("Получение 705 не поддерживается").
        /// </summary>
        [Fact]
        public void ALegacyReportIsReadWithItsMetadata()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var content = installation.VatReport();
                var dc = Legacy().CreateReportDC(content);
                var report = dc.Report;
                // The report's Content is the exact byte array it was created from.
                Assert.Equal(content, report.Content);
                // VatReport writes the account's INN into the declaration, so the readable text
                // contains it.
                Assert.Contains(TestAccount.Inn, report.Text());
                Assert.Equal(report.Text(), report.PreviewText());
                Assert.Empty(report.Signatures);
                // IdPol and FormName are read from the report's own data, not from the account.
                Assert.Equal("7701", report.IdPol);
                Assert.Equal("НДС", report.FormName);
                Assert.Equal(new DateTime(2024, 7, 1), report.ReportingPeriodStart);
                Assert.Equal(new DateTime(2024, 9, 30), report.ReportingPeriodFinish);
                // INN and KPP are joined so that a single assertion checks both.
                Assert.Equal(TestAccount.Inn + "/" + TestAccount.Kpp, report.Inn + "/" + report.Kpp);
                Assert.Equal(dc.Id, report.MNSReportDC.Id);
                // Nothing has been sent, so the provider protocol, the confirmation and the
                // protocol are all still null.
                Assert.Null(dc.ProviderProtocol);
                Assert.Null(dc.Confirmation);
                Assert.Null(dc.Protocol);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// Unknown ids and FNS 534 docflows (made by FnsDCService) are not found by the legacy cores, and the simple core
        /// refuses null docflows.
        /// </summary>
        [Fact]
        public void UnknownAndFns534DocflowsAreNotFoundAndNullsRefused()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var legacy = Legacy();
                var simple = Simple();
                Assert.Null(legacy.FindMNSReportDC(Guid.NewGuid()));
                Assert.Null(simple.FindMNSReportDC(Guid.NewGuid()));
                // The FNS docflow service gives its id as a value that is turned into a Guid here,
                // so it can be compared with the legacy cores' ids.
                var fns534 = new Guid(((IFnsDCService)app.GetService("FnsDCService")).CreateDC(installation.VatReport()).Id);
                Assert.Null(legacy.FindMNSReportDC(fns534));
                // The FNS docflow is missing from the active list as well, not only from a lookup
                // by id.
                Assert.DoesNotContain(legacy.GetActiveMNSReportDCs().Cast<_MNSReportDC>(), d => d.Id == fns534);

                // Null arguments make the simple core throw ArgumentNullException instead of
                // returning false or doing nothing.
                Assert.Throws<ArgumentNullException>(() => simple.CanRemoveDC(null));
                Assert.Throws<ArgumentNullException>(() => simple.RemoveDC(null));
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// Each call makes a new adapter, initialized with the same client id and version as the
        /// app.
        /// </summary>
        private static LandaNexCoreCOMAdapter Legacy()
        {
            var legacy = new LandaNexCoreCOMAdapter();
            legacy.Initialize("LandaNex.Integration.Tests", "1.0");
            return legacy;
        }

        /// <summary>
        /// Like Legacy, each call makes a new simple core, initialized with the app's client id and
        /// version.
        /// </summary>
        private static LandaNexSimpleCore Simple()
        {
            var simple = new LandaNexSimpleCore();
            simple.Initialize("LandaNex.Integration.Tests", "1.0");
            return simple;
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
