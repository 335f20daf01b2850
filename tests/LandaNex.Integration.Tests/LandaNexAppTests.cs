using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using ProviderServer.Tests;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// The integration library started as an accounting program starts it, on a new installation folder (the test's
    /// output folder) against the provider servers' stand-in. The library's state is process-wide, so the tests share
    /// one stand-in and each ends with the library shut down.
    /// </summary>
    public class LandaNexAppTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public LandaNexAppTests(Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void InitializeCreatesTheDatabaseAndListsEveryServiceAndShutdownLetsItStartAgain()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            Assert.Equal(ExpectedServices.OrderBy(x => x), app.GetAvailableServices().OrderBy(x => x));
            Assert.Equal("AccountService", app.GetService("AccountService").ServiceName);
            Assert.Null(app.GetService("NoSuchService"));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(installation.Folder, "settings", "Data"), "RSBase_*.sdf"));
            app.Shutdown();

            var again = LandaNexApp.GetLandaNexApp();
            Assert.NotSame(app, again);
            again.Initialize(ClientId, ClientVersion);
            Assert.Equal(ExpectedServices.Length, again.GetAvailableServices().Count);
            again.Shutdown();
        }

        [Fact]
        public void InitializeAsyncCallsItsCallbackWithSuccess()
        {
            var app = LandaNexApp.GetLandaNexApp();
            var callback = new Callback();
            app.InitializeAsync(ClientId, ClientVersion, callback);
            Assert.True(callback.Called.Wait(TimeSpan.FromMinutes(3)), "the callback was not called");
            Assert.True(callback.Success, callback.Message);
            Assert.Equal("", callback.Message);
            Assert.Equal(ExpectedServices.Length, app.GetAvailableServices().Count);
            app.Shutdown();
        }

        [Fact]
        public void ServicesUsedBeforeInitializeFail()
        {
            var app = LandaNexApp.GetLandaNexApp();
            Assert.Throws<IntegrationApplicationException>(() => app.GetService("AccountService"));
            Assert.Throws<IntegrationApplicationException>(() => app.GetAvailableServices());
        }

        [Fact]
        public void ASecondCreateCoreOfOneInitializerFails()
        {
            var legacyCore = new LandaNexCoreCOMAdapter();
            legacyCore.Initialize(ClientId, ClientVersion);
            var second = Assert.Throws<CoreInitializationException>(() => legacyCore.Initialize(ClientId, ClientVersion));
            Assert.Equal("LandaNex.Core уже инициализировано.", second.Message);
        }

        /// <summary>The late-bound callback of InitializeAsync: called through its default member with (success, message).</summary>
        [DefaultMember(nameof(Call))]
        public class Callback
        {
            public void Call(bool success, string message)
            {
                Success = success;
                Message = message;
                Called.Set();
            }

            public bool Success { get; private set; }
            public string Message { get; private set; }
            public ManualResetEventSlim Called { get; } = new ManualResetEventSlim();
        }

        /// <summary>
        /// The installation folder as a new machine has it, with the server name (LocalInformation.xml) and the update
        /// links of the core's settings pointing at the stand-in on the port it got, and the CryptoAPI stand-in's stores
        /// in a folder of their own, holding the user's certificate (TestAccount).
        /// </summary>
        public sealed class Installation : IDisposable
        {
            static Installation()
            {
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete(cryptoApiStores, true);
            }

            public Installation()
            {
                Folder = AppDomain.CurrentDomain.BaseDirectory;
                // What an earlier run left (the database, the logs) goes; the settings as shipped stay.
                foreach(var previous in new[] {"Data", "Logs"}.Select(name => Path.Combine(Folder, "settings", name)).Where(Directory.Exists))
                    Directory.Delete(previous, true);
                // So do the certificates the core keeps for this process, rows of that database.
                TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificatesCache.Clear();
                Environment.SetEnvironmentVariable("CRYPTOAPI_STANDIN_DIR", cryptoApiStores);
                TestAccount.PutCertificateIntoStore();
                // The update server's versions list: none released until a test writes one.
                File.WriteAllText(VersionsFile, "<landaNexVersions/>");
                host = ProviderServerHost.Start(versionsFile: VersionsFile, serverCertificateFile: ServerCertificateFile, serverKeyFile: Path.Combine(Folder, "Data", "server", "server.key"));
                File.WriteAllText(Path.Combine(Folder, "LocalInformation.xml"), "<setting><ServerAddresses>" + host.ServerName + "</ServerAddresses></setting>");
                PointCoreSettingsAt(host.ServerName);
            }

            /// <summary>
            /// A method of its own: Mono builds the settings provider (and with it the locations) when it compiles a
            /// method that uses it, and that must come after the old database is gone.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void PointCoreSettingsAt(string serverName)
            {
                var settings = (LandaNexCoreSettings)LandaNexCoreSettingsProvider.Instance.Settings;
                settings.AutoUpdateSettings.VersionsLink = "https://" + serverName + "/lite/autoupdate/v1/versions.xml";
                settings.ClassificationResourcesUpdateLink = "https://" + serverName + "/lite/classificationresources/updates.xml";
                settings.DiadocApiUrl = "https://" + serverName + "/diadoc";
                LandaNexCoreSettingsProvider.Instance.Save();
            }

            public string Folder { get; }

            public ProviderServerHost Host => host;

            public string CryptoApiStores => cryptoApiStores;
            public string VersionsFile => Path.Combine(Folder, "versions.xml");

            /// <summary>The server's certificate (Data/server, GOST R 34.10-2012 (256), "CN=Тест Сервер", made with openssl, engine gost): it signs the server's replies, and contents encrypted to it are read.</summary>
            public string ServerCertificateFile => Path.Combine(Folder, "Data", "server", "server.cer");

            /// <summary>A controlling unit on the server, once, with the server's certificate, which docflows to it are encrypted to.</summary>
            public void AddControllingUnit(string code, string type, string name)
            {
                if(!host.Store.ControllingUnits.Any(u => (string)u["code"] == code))
                    host.Store.ControllingUnits.Add(new JObject
                        {
                            ["code"] = code, ["name"] = name, ["type"] = type, ["isActive"] = true,
                            ["certificates"] = new JArray(new JObject {["rawData"] = Convert.ToBase64String(File.ReadAllBytes(ServerCertificateFile))})
                        });
            }

            /// <summary>The VAT declaration of Data, of the test account's organization, under a file id of its own (a docflow each).</summary>
            public byte[] VatReport()
            {
                var path = Directory.GetFiles(Path.Combine(Folder, "Data"), "NO_NDS_*.xml").Single();
                var encoding = Encoding.GetEncoding(1251);
                var fileGuid = Path.GetFileNameWithoutExtension(path).Split('_').Last();
                return encoding.GetBytes(encoding.GetString(File.ReadAllBytes(path)).Replace(fileGuid, Guid.NewGuid().ToString().ToUpper()).Replace("7701234567", TestAccount.Inn));
            }

            /// <summary>The ION request of Data under a new file id, written beside it.</summary>
            public string IonRequest()
            {
                var path = Directory.GetFiles(Path.Combine(Folder, "Data"), "ZAPROS_ION_*.xml").Single();
                var oldGuid = Path.GetFileNameWithoutExtension(path).Split('_').Last();
                var fileGuid = Guid.NewGuid().ToString().ToUpper();
                var target = Path.Combine(Folder, Path.GetFileName(path).Replace(oldGuid, fileGuid));
                var encoding = Encoding.GetEncoding(1251);
                File.WriteAllBytes(target, encoding.GetBytes(encoding.GetString(File.ReadAllBytes(path)).Replace(oldGuid, fileGuid)));
                return target;
            }

            /// <summary>An FNS docflow checked and sent through the queue, to its inspection (7702) on the server.</summary>
            public void Send(IKELiteApp app, IDCDescriptor dc)
            {
                AddControllingUnit("7702", "Fns", "ИФНС России № 2 по г. Москве");
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                fns.CreateCheckJob(dc.Id);
                queue.Execute(null);
                queue.WaitForResults();
                fns.CreateSendJob(dc.Id);
                queue.Execute(null);
                Assert.All(queue.WaitForResults(), job => Assert.Null(job.Exception));
            }

            /// <summary>
            /// A letter to the organization's PFR office (087-001), whose contact is taken from the server once. The core must
            /// know that office: its unit added before the account is made, or a PFR docflow made.
            /// </summary>
            public IDCDescriptor Letter(IKELiteApp app, params string[] attachments)
            {
                AddControllingUnit("087-001", "Pfr", "087-001");
                var account = TestAccount.Service(app).GetAllAccounts().First();
                var contacts = (ILetterContactService)app.GetService("LetterContactService");
                if(contacts.FindContactByIdLocally("087-001") == null)
                    contacts.SaveContact(contacts.FindContactsByStringOnServer(account.Id, "087-001").Single());
                return ((ILetterDCService)app.GetService("LetterDCService")).CreateDC(account.GetOrganizations().Single().Id, "087-001", null, "Тема", "Текст", attachments);
            }

            public void Dispose()
            {
                host.Dispose();
            }

            private readonly ProviderServerHost host;
            // One a test process: the core opens the certificate stores once (CryptFactory) and keeps them while the
            // process lives, so the user's certificate is put there before the library starts.
            private static readonly string cryptoApiStores = Path.Combine(Path.GetTempPath(), "LandaNex.Integration.Tests-" + Guid.NewGuid());
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        private const string ClientVersion = "1.0";

        private static readonly string[] ExpectedServices =
            {
                "AccountService", "BadDCService", "ConnectionConfigurationService", "DCManageService", "DCProviderService",
                "DocumentContentService", "DocumentUserRepresentationService", "JobQueueService", "LatestVersionService",
                "LetterContactService", "WarrantLocalInfoService", "FnsDCService", "FnsIonDCService", "PfrDCService",
                "SfrReportDCService", "LetterDCService", "ReportSenderService", "FnsReportSenderService",
                "PfrReportSenderService", "LetterReportSenderService"
            };

        private readonly Installation installation;
    }
}
