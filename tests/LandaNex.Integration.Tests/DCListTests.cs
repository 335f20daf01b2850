using System;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Docflows listed and read through DCProviderService: an FNS report, an ION request, a PFR bunch, an SFR report
    /// and a letter to the organization's PFR office (087-001), made by their services, counted, paged and found.
    /// </summary>
    public class DCListTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public DCListTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void DocflowsOfEachKindAreCountedPagedAndFoundWithTheirStatus()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                var before = dcs.GetAllDCsCount();
                var made = new IDCDescriptor[]
                    {
                        ((IFnsDCService)app.GetService("FnsDCService")).CreateDC(installation.VatReport()),
                        ((IFnsIonDCService)app.GetService("FnsIonDCService")).CreateDCFromFile(installation.IonRequest()),
                        ((IPfrDCService)app.GetService("PfrDCService")).CreateDCFromFiles(new[] {Path.Combine(installation.Folder, "Data", "pfr", "szv-m.xml")}, new string[0]),
                        ((ISfrReportDCService)app.GetService("SfrReportDCService")).CreateDCFromFile(Path.Combine(installation.Folder, "Data", "sfr", "efs-1.xml")),
                        installation.Letter(app)
                    };
                Assert.Equal(before + made.Length, dcs.GetAllDCsCount());
                var all = dcs.GetDCs(0, before + made.Length).Select(dc => dc.Id).ToList();
                Assert.Equal(before + made.Length, all.Count);
                Assert.Equal(all.Skip(1).Take(2), dcs.GetDCs(1, 2).Select(dc => dc.Id));
                var found = made.Select(dc => dcs.FindDCById(dc.Id)).ToList();
                Assert.All(found, dc => Assert.Contains(dc.Id, all));
                Assert.Equal("Fns:new Ion:unprocessed Pfr:unprocessed Sfr:new Letter:notSended", string.Join(" ", found.Select(dc => dc.DCType + ":" + dc.Status)));
                Assert.All(found, dc => Assert.Equal(TestAccount.Inn, dc.Organization.Inn));
                Assert.All(found, dc => Assert.False(dc.IsArchived || dc.SendTime.HasValue));
                Assert.All(found, dc => Assert.NotEmpty(dc.GetDocuments()));
                Assert.Equal("087-001", ((ILetterDCDescriptor)found.Last()).CounterParty.ContactId);
            }
            finally
            {
                app.Shutdown();
            }
        }

        /// <summary>
        /// What the list and the lookup check: a page past the end or of no docflows is empty, one over the end is cut at
        /// it, a negative start is refused; an id no docflow has finds none, text that is no id is refused.
        /// </summary>
        [Fact]
        public void PagesPastTheEndAreEmptyAndUnknownIdsFindNothing()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var dcs = (IDCProviderService)app.GetService("DCProviderService");
                ((IFnsDCService)app.GetService("FnsDCService")).CreateDC(installation.VatReport());
                var count = dcs.GetAllDCsCount();
                Assert.Empty(dcs.GetDCs(count, 5));
                Assert.Empty(dcs.GetDCs(0, 0));
                Assert.Single(dcs.GetDCs(count - 1, 5));
                Assert.Throws<IntegrationApplicationException>(() => dcs.GetDCs(-1, 1));
                Assert.Null(dcs.FindDCById(Guid.NewGuid().ToString()));
                Assert.Throws<FormatException>(() => dcs.FindDCById("не идентификатор"));
            }
            finally
            {
                app.Shutdown();
            }
        }

        private readonly LandaNexAppTests.Installation installation;
    }
}
