using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// An FNS report docflow sent through the job queue, and the news of its account fetched (jobs 6-8), on an account
    /// whose organization the report names and whose certificate the CryptoAPI stand-in's store holds.
    /// </summary>
    public class SendAndNewsTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public SendAndNewsTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void AReportDocflowIsSentThroughTheQueueAndItsNewsFetched()
        {
            var app = Start(out var accountId);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dc = fns.CreateDC(Report());
                Assert.True(fns.CanSend(dc.Id));
                var send = fns.CreateSendJob(dc.Id);
                Assert.Equal(dc.Id, send.DCDescriptor.Id);
                var before = 0;
                queue.BeforeJobExecution += (job, index, count) => before++;
                queue.Execute(null);
                var results = queue.WaitForResults();
                Assert.True(before > 0);
                Assert.All(results, job => Assert.Null(job.Exception));
                Assert.Single(installation.Host.Store.Docflows);
                Assert.False(fns.CanSend(dc.Id));

                var news = fns.CreateRequestNewsJobsForAccounts(new[] {accountId});
                Assert.NotEmpty(news);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
            }
            finally
            {
                app.Shutdown();
            }
        }

        private IKELiteApp Start(out string accountId)
        {
            var certificate = File.ReadAllBytes(Path.Combine(installation.Folder, "Data", "signer", "signer.cer"));
            var store = Path.Combine(Environment.GetEnvironmentVariable("CRYPTOAPI_STANDIN_DIR"), "user", "my");
            Directory.CreateDirectory(store);
            foreach(var file in new[] {"signer.cer", "signer.key"})
                File.Copy(Path.Combine(installation.Folder, "Data", "signer", file), Path.Combine(store, file), true);
            // The CryptoAPI's store and .NET's are one on Windows; under Mono the certificate goes into each.
            using(var dotNetStore = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                dotNetStore.Open(OpenFlags.ReadWrite);
                dotNetStore.Add(new X509Certificate2(certificate));
            }
            if(installation.Host.Store.Accounts.Count == 0)
                installation.Host.Store.AddAccount(JObject.FromObject(new
                    {
                        organizations = new[] {new {inn = Inn, kpp = Kpp, fullName = "ООО Тест", isMainOrg = true, certificate = new {rawData = Convert.ToBase64String(certificate)}}}
                    }));
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize("LandaNex.Integration.Tests", "1.0");
            var accounts = (IAccountService)app.GetService("AccountService");
            var thumbprint = BitConverter.ToString(new System.Security.Cryptography.SHA1Managed().ComputeHash(certificate)).Replace("-", "");
            accountId = (accounts.GetAllAccounts().FirstOrDefault() ?? accounts.CreateAccount(installation.Host.ServerName, "", "", thumbprint)).AccountId;
            return app;
        }

        /// <summary>A VAT declaration of the organization, in the FNS exchange format (windows-1251).</summary>
        private static byte[] Report()
        {
            var fileId = "NO_NDS_7701_7701_" + Inn + Kpp + "_20261213_" + Guid.NewGuid().ToString().ToUpper();
            var xml = "<?xml version=\"1.0\" encoding=\"windows-1251\"?>" +
                      "<Файл ИдФайл=\"" + fileId + "\" ВерсПрог=\"1.0\" ВерсФорм=\"5.08\">" +
                      "<Документ КНД=\"1151001\" ДатаДок=\"13.12.2026\" Период=\"24\" ОтчетГод=\"2026\" КодНО=\"7701\" НомКорр=\"0\" ПоМесту=\"214\">" +
                      "<СвНП><НПЮЛ НаимОрг=\"ООО Тест\" ИННЮЛ=\"" + Inn + "\" КПП=\"" + Kpp + "\"/></СвНП>" +
                      "<Подписант ПрПодп=\"1\"><ФИО Фамилия=\"Тестов\" Имя=\"Тест\"/></Подписант>" +
                      "<НДС><СумУплНП ОКТМО=\"45000000\" КБК=\"18210301000011000110\" СумПУ_173.1=\"0\"/></НДС>" +
                      "</Документ></Файл>";
            return Encoding.GetEncoding(1251).GetBytes(xml);
        }

        private const string Inn = "7701234560";
        private const string Kpp = "770101001";

        private readonly LandaNexAppTests.Installation installation;
    }
}
