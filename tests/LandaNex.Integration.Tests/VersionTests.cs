using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.SimpleCore;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// Version and the latest-version check: LatestVersionService against the update server stand-in's versions
    /// list, the versions LandaNexApp and the legacy info classes give, the legacy core's update info.
    /// </summary>
    public class VersionTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public VersionTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void TheLatestVersionIsTheUpdateServersNewestReleaseAboveTheInstalledOne()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
                var installed = new Version(app.ApplicationVersion);
                Assert.Equal(LandaNexCore.CoreVersion, installed);
                var newer = new Version(installed.Major, installed.Minor + 1, 0, 0);
                var service = (ILatestVersionService)app.GetService("LatestVersionService");
                WriteVersions(Release(installed), Release(newer, "<feature>Новая форма</feature><feature>Исправления</feature>"));
                var latest = service.GetLatestVersion();
                Assert.Equal(newer.ToString(), latest.Version);
                Assert.Equal("Новая форма\nИсправления", latest.Description);
                Assert.Equal(Url(newer, "setup.exe"), latest.DownloadUrl);
                Assert.Equal(Url(newer, "notes.html"), latest.FullDescriptionUrl);
                Assert.Equal("1024", latest.DownloadSize);
                // The installed release is the one whose database the installation created: offered alone, it is not newer.
                WriteVersions(Release(KEContainer.Instance.Get<IDbServiceFactory>().CreateSqlService().GetDbVersion()));
                Assert.Null(service.GetLatestVersion());

#pragma warning disable 618
                Assert.Equal(app.ApplicationVersion, new LandaNexCoreInfo().ApplicationVersion);
                Assert.Equal("1.2.4." + installed.Revision, new LandaNexCoreInfo().Version);
                Assert.Equal("1.2.4." + installed.Revision, new LandaNexSimpleCoreInfo().Version);
#pragma warning restore 618
                var updateInfo = new LandaNexCoreCOMAdapter().GetUpdateVersionInfo();
                Assert.Equal(UpdateVersionInfo.VersionStatusType.Actual, updateInfo.VersionStatus);
                Assert.Equal("", updateInfo.UpdateUrl);
            }
            finally
            {
                WriteVersions();
                app.Shutdown();
            }
        }

        [Fact]
        public void AMissingOrBrokenVersionsListFailsTheCheck()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, ClientVersion);
            try
            {
                var service = (ILatestVersionService)app.GetService("LatestVersionService");
                File.Delete(installation.VersionsFile);
                Assert.Throws<AutoUpdateException>(() => service.GetLatestVersion());
                File.WriteAllText(installation.VersionsFile, "<versions/>");
                Assert.Throws<AutoUpdateException>(() => service.GetLatestVersion());
                WriteVersions("<release version=\"99.0\"/>");
                Assert.Throws<AutoUpdateException>(() => service.GetLatestVersion());
            }
            finally
            {
                WriteVersions();
                app.Shutdown();
            }
        }

        /// <summary>
        /// A newer release required: the core's update check before a job of an account vetoes the job and stops
        /// the run of the library's queue, which ends with the job left unrun; once no update is required the job runs.
        /// </summary>
        [Fact]
        public void ARequiredUpdateStopsTheQueueBeforeAJobOfAnAccount()
        {
            var app = TestAccount.Start(installation.Host);
            try
            {
                var fns = (IFnsDCService)app.GetService("FnsDCService");
                var queue = (IJobQueueService)app.GetService("JobQueueService");
                var dc = fns.CreateDC(installation.VatReport());
                var check = fns.CreateCheckJob(dc.Id);
                SetNeedUpdateFlag(true);
                var completed = new ManualResetEventSlim();
                queue.ExecutionCompleted += () => completed.Set();
                queue.Execute(null);
                Assert.True(completed.Wait(TimeSpan.FromMinutes(1)), "the run did not end");
                Assert.Equal("Unprocessed", queue.WaitForResults().Single(job => job.Id == check.Id).Status);
                Assert.False(fns.CanSend(dc.Id));

                SetNeedUpdateFlag(false);
                queue.Execute(null);
                Assert.Equal("Successful", queue.WaitForResults().Single(job => job.Id == check.Id).Status);
            }
            finally
            {
                SetNeedUpdateFlag(null);
                app.Shutdown();
            }
        }

        /// <summary>
        /// The server's answer whether an update is required, as the core keeps it for the process (AutoUpdateService); null
        /// asks again. Set here, since the core asks through a client bound to the server of the first test class that ran.
        /// </summary>
        private static void SetNeedUpdateFlag(bool? required)
        {
            typeof(AutoUpdateService).GetField("needUpdateCheckResults", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AutoUpdateService.Instance, required);
        }

        private void WriteVersions(params string[] releases)
        {
            File.WriteAllText(installation.VersionsFile, "<landaNexVersions>" + string.Concat(releases) + "</landaNexVersions>");
        }

        private string Release(Version version, string features = "")
        {
            return $"<release version=\"{version}\" minProviderVersion=\"1.0\" fullDescriptionUrl=\"{Url(version, "notes.html")}\" downloadUrl=\"{Url(version, "setup.exe")}\" downloadSize=\"1024\">{features}</release>";
        }

        private string Url(Version version, string file) => "https://" + installation.Host.ServerName + "/lite/" + version + "/" + file;

        private const string ClientId = "LandaNex.Integration.Tests";
        private const string ClientVersion = "1.0";

        private readonly LandaNexAppTests.Installation installation;
    }
}
