/*
 * Starts ReportsSender.exe through the integration library's services and wrappers, or directly
 * with hand-built switches. It then polls the database that the program shares with the core
 * services until the expected docflow, job or account appears. The constructor initializes the app
 * and then resolves IDCCommonCore from the container. The constructor also keeps the fixture's
 * folder and host. WaitFor gives each effect up to a minute to appear. Dispose reads /proc to find
 * the ReportsSender processes that are children of this test process, kills them and then shuts
 * the app down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using ProviderServer.Tests;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices;
using Xunit;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// ReportsSender.exe started as the integration library starts it (its wrappers write the switches), on the
    /// installation of the library's tests; what it did is read from the database the two share. The program stays
    /// open with its window, so each test ends the processes it started (children of the test process).
    /// </summary>
    public class ReportsSenderTests : IClassFixture<LandaNexAppTests.Installation>, IDisposable
    {
        public ReportsSenderTests(LandaNexAppTests.Installation installation)
        {
            app = LandaNexApp.GetLandaNexApp();
            app.Initialize("LandaNex.Integration.Tests", "1.0");
            dcCommonCore = KEContainer.Instance.Get<IDCCommonCore>();
            folder = installation.Folder;
            host = installation.Host;
        }

        [Fact]
        public void RunAndConfiguratorShowTheWindowAddPfrBunchesCreatesTheDocflowCheckAndSendQueueItsJobs()
        {
            var reportSenderService = (IReportSenderService)app.GetService("ReportSenderService");
            reportSenderService.Run();
            reportSenderService.RunConfigurator();
            // The fixed pause gives both windows time to start before exactly two child
            // ReportsSender processes are expected.
            Thread.Sleep(TimeSpan.FromSeconds(20));
            Assert.Equal(2, StartedPrograms().Count);

            var protocol = Path.Combine(folder, "checkxml.html");
            // The check protocol reports zero errors and one warning, and it is written in code
            // page 1251.
            File.WriteAllText(protocol, "<html><table><tr><td id=\"errors\">0</td><td id=\"warnings\">1</td></tr></table></html>", Encoding.GetEncoding(1251));
            var before = dcCommonCore.GetTotalCount();
            new ReportsSenderWrapper().RunAndAddPfrBunches(new[] {Path.Combine(folder, "Data", "szv-m.xml")}, new string[0], new[] {protocol}, "2.0");
            Assert.True(WaitFor(() => dcCommonCore.GetTotalCount() == before + 1), "no docflow was created");
            // GetDCPortion reads the first before + 1 docflows, and Single then requires exactly
            // one PFR docflow among them.
            var dc = dcCommonCore.GetDCPortion(0, before + 1).Single(x => x.DCType == DCType.Pfr);

            ((IFnsReportSenderService)app.GetService("FnsReportSenderService")).RunAndCheck(new[] {dc.Id.ToString()});
            // Jobs are read through a committed session, so only jobs the program has persisted
            // are seen.
            Assert.True(WaitFor(() => PersistedJobs().Any(job => job is CheckPfrDCJob && job.DCId == dc.Id)), "no check job was queued");
            ((IFnsReportSenderService)app.GetService("FnsReportSenderService")).RunAndSend(new[] {dc.Id.ToString()});
            Assert.True(WaitFor(() => PersistedJobs().Any(job => job is ISendDCJob && job.DCId == dc.Id)), "no send job was queued");
        }

        [Fact]
        public void CreateAccountFailsForACertificateOfNoAccountCreatesTheAccountOfAKnownOneAndCreateLetterMakesItsLetter()
        {
            var configurator = new ConfiguratorManager();
            // No account on the server has the second certificate, so creation fails and no local
            // account is left behind.
            Assert.False(configurator.GoCreateAccount(host.ServerName, "login", "password", TestAccount.SecondThumbprint));
            Assert.Empty(KEContainer.Instance.Get<IAccountCore>().GetAllAccounts());

            // Once the test account is on the server, the known thumbprint creates exactly one
            // local account.
            TestAccount.AddToServer(host);
            Assert.True(configurator.GoCreateAccount(host.ServerName, "login", "password", TestAccount.Thumbprint));
            var account = Assert.Single(KEContainer.Instance.Get<IAccountCore>().GetAllAccounts());

            // A letter of the account's organization to a contact saved from the server.
            host.Store.ControllingUnits.Add(new JObject {["code"] = "6601", ["name"] = "ИФНС по г. Екатеринбургу", ["type"] = "Fns", ["isActive"] = true});
            var contacts = (ILetterContactService)app.GetService("LetterContactService");
            // The "N" format writes the account id as 32 hex digits without hyphens.
            contacts.SaveContact(Assert.Single(contacts.FindContactsByStringOnServer(account.Id.ToString("N"), "Екатеринбург")));
            var attachment = Path.Combine(folder, "letter-attachment.txt");
            File.WriteAllText(attachment, "Приложение");
            var before = dcCommonCore.GetTotalCount();
            ((ILetterReportSenderService)app.GetService("LetterReportSenderService"))
                .RunAndCreateLetter(account.FnsOrganizations.Single().Id.ToString(), "6601", "Тема письма", "Текст письма", new[] {attachment});
            Assert.True(WaitFor(() => dcCommonCore.GetTotalCount() == before + 1), "no letter was made");
            // Exactly one docflow in the portion must be a letter.
            Assert.Single(dcCommonCore.GetDCPortion(0, before + 1), dc => dc.DCType == DCType.Letter);
        }

        [Fact]
        public void AddPfrBunchesTakesEveryFileOfAQuotedListWithItsContent()
        {
            // These are first.txt and second.txt in the installation folder, each holding a
            // different text.
            var attachments = new[] {"first", "second"}.Select(name => Path.Combine(folder, name + ".txt")).ToArray();
            foreach(var attachment in attachments)
                File.WriteAllText(attachment, "Приложение " + Path.GetFileName(attachment));
            var protocol = Path.Combine(folder, "checkxml-quoted.html");
            File.WriteAllText(protocol, "<html><table><tr><td id=\"errors\">0</td><td id=\"warnings\">0</td></tr></table></html>", Encoding.GetEncoding(1251));
            var before = dcCommonCore.GetTotalCount();
            // The switches as the README writes them: each file in quotes, which the program gets as they are.
            Process.Start(new ProcessStartInfo(Path.Combine(folder, "ReportsSender.exe"),
                                               string.Join(" ", Quoted("addPfrBunches", Path.Combine(folder, "Data", "pfr", "szv-m.xml")), Quoted("checkXmlProtocols", protocol),
                                                           Quoted("pfrAttachments", attachments))) {UseShellExecute = false});
            Assert.True(WaitFor(() => dcCommonCore.GetTotalCount() == before + 1), "no docflow was created");
            var dc = dcCommonCore.GetDCPortion(0, before + 1).Single(x => x.DCType == DCType.Pfr);
            try
            {
                // Each file's text is compared with the UTF-8 content of the attachment document
                // that has the same file name. File.WriteAllText writes UTF-8 without a byte order
                // mark, so equal texts give equal bytes.
                Assert.Equal(attachments.Select(File.ReadAllText),
                             attachments.Select(file => Encoding.UTF8.GetString(dc.GetDocuments<IPFRAttachmentDocument>().Single(document => document.FileName == Path.GetFileName(file)).GetDocumentContent().GetContent())));
            }
            finally
            {
                // The docflow is removed whether or not the comparison passes.
                dcCommonCore.RemoveDC(dc);
            }
        }

        public void Dispose()
        {
            foreach(var program in StartedPrograms())
                program.Kill();
            app.Shutdown();
        }

        /// <summary>A switch whose files are each in quotes, escaped so that the started program gets them.</summary>
        private static string Quoted(string name, params string[] files)
        {
            // Quoted("pfrAttachments", "a.txt", "b.txt") gives
            // "--pfrAttachments:\"a.txt\"|\"b.txt\"" inside outer quotes. Command-line parsing
            // turns each \" into a literal quote, so the program receives
            // --pfrAttachments:"a.txt"|"b.txt".
            return "\"--" + name + ":" + string.Join("|", files.Select(file => "\\\"" + file + "\\\"")) + "\"";
        }

        private static List<PersistedDCJob> PersistedJobs()
        {
            // Resolving IJobManager inside a committed session container lets the test see jobs
            // that another process wrote.
            using(var container = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionCommitedContainer())
                return container.Get<IJobManager>().GetJobs().ToList();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // The loop makes up to 120 tries with a 500 ms pause between them, which is about a
            // minute. The final call lets a condition that turns true after the last pause still
            // count.
            for(var i = 0; i < 120 && !condition(); i++)
                Thread.Sleep(500);
            return condition();
        }

        /// <summary>The ReportsSender processes the test process started.</summary>
        private static List<Process> StartedPrograms()
        {
            var self = Process.GetCurrentProcess().Id.ToString();
            // In /proc/<pid>/stat the command name is in parentheses and may contain spaces, so
            // the text after the last ')' is split instead. For " S 1234 …" the split gives "",
            // "S", "1234", so index 2 is the parent process id.
            return Directory.GetDirectories("/proc")
                            .Where(dir => Path.GetFileName(dir).All(char.IsDigit))
                            .Where(dir => ReadOrEmpty(Path.Combine(dir, "stat")).Split(')').Last().Split(' ').ElementAtOrDefault(2) == self &&
                                          ReadOrEmpty(Path.Combine(dir, "cmdline")).Contains("ReportsSender.exe"))
                            .Select(dir => Process.GetProcessById(int.Parse(Path.GetFileName(dir))))
                            .ToList();
        }

        private static string ReadOrEmpty(string file)
        {
            try
            {
                // A process can exit between the directory listing and this read. The resulting
                // IOException gives an empty string, which matches neither filter.
                return File.ReadAllText(file);
            }
            catch(IOException)
            {
                return "";
            }
        }

        private readonly IKELiteApp app;
        private readonly IDCCommonCore dcCommonCore;
        private readonly string folder;
        private readonly ProviderServerHost host;
    }
}
