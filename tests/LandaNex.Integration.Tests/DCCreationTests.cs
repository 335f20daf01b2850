using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Docflows created from reports and checked, through the services as LandaNexApp hands them out, for an account of
    /// the reports' organization (INN 7701234567, KPP 770101001) made by the test certificate of the CryptoAPI stand-in.
    /// </summary>
    public class DCCreationTests : IClassFixture<LandaNexAppTests.Installation>, IDisposable
    {
        public DCCreationTests(LandaNexAppTests.Installation installation)
        {
            var my = Path.Combine(installation.CryptoApiStores, "user", "my");
            Directory.CreateDirectory(my);
            foreach(var file in Directory.GetFiles(Path.Combine(installation.Folder, "Data", "stores", "user", "my")))
                File.Copy(file, Path.Combine(my, Path.GetFileName(file)), true);
            var certificate = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(my, "signer.cer")));
            var store = installation.Host.Store;
            if(!store.Accounts.Any())
                store.AddAccount(JObject.FromObject(new
                    {
                        groupName = "Тест",
                        serverName = installation.Host.ServerName,
                        organizations = new[] {new {inn = "7701234567", kpp = "770101001", fullName = "ООО \"Ромашка\"", isMainOrg = true, certificate = new {rawData = certificate}}}
                    }));
            app = LandaNexApp.GetLandaNexApp();
            app.Initialize("LandaNex.Integration.Tests", "1.0");
            var accountService = (IAccountService)app.GetService("AccountService");
            account = accountService.GetActiveAccounts().FirstOrDefault() ?? accountService.CreateAccount(installation.Host.ServerName, "", "", Thumbprint);
            reportPath = Path.Combine(installation.Folder, "Data", ReportName);
        }

        public void Dispose()
        {
            app.Shutdown();
        }

        [Fact]
        public void FnsReportFromBytesIsCreatedAndChecked()
        {
            var fns = (IFnsDCService)app.GetService("FnsDCService");
            var dc = fns.CreateDC(File.ReadAllBytes(reportPath));
            Assert.Equal("7701234567", dc.Organization.Inn);
            Assert.True(fns.CanCheck(dc.Id));
            var job = fns.CreateCheckJob(dc.Id);
            var queue = (IJobQueueService)app.GetService("JobQueueService");
            queue.Execute(null);
            var results = queue.WaitForResults();
            Assert.Null(results.Single(j => j.Id == job.Id).Exception);
        }

        private const string Thumbprint = "A120080E8190118E66E40C9FD2B9D0EF03C16369";
        private const string ReportName = "NO_NDS_7702_7701_7701234567770101001_20241021_3F2504E0-4F89-11D3-9A0C-0305E82C3301.xml";
        private readonly IKELiteApp app;
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IAccountDescriptor account;
        private readonly string reportPath;
    }
}
