using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;

namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// Starts the core as the integration library does (logging, reporting client, database updates,
    /// certificates and active accounts), carries out the switches (see CommandLine), then runs the main
    /// window, which shows what was done and runs the queued jobs; the core is disposed when the window closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var commandLine = new CommandLine(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new Log4netInitializer(typeof(LandaNexCore).Assembly);
            KEContainer.Instance.Get<IReportingApiClientHolder>().GetClient();
            UpdatesRunner.Run(null, false, null);
            using(var core = KEContainer.Instance.Get<IKELiteCore>())
            {
                core.UpdateCertificates();
                core.UpdateActiveAccounts();
                // The account that /CreateAccount names is created with no window: the caller waits for the exit code.
                if(commandLine.Has("CreateAccount") && commandLine.Has("serverName"))
                    return CreateAccount(commandLine);
                // The window subscribes to the core's jobs and docflows before the switches queue or create them.
                var mainForm = new MainForm();
                mainForm.Initialize(KEContainer.Instance);
                string done;
                try
                {
                    done = commandLine.Has("Configurator") || commandLine.Has("CreateAccount")
                               ? commandLine.DescribeAccounts(KEContainer.Instance)
                               : commandLine.Execute(KEContainer.Instance);
                }
                catch(Exception e)
                {
                    done = "Ошибка: " + e.Message;
                }
                using(mainForm)
                {
                    mainForm.ShowDone(done);
                    if(!mainForm.SuggestUpdateOnProgramStartup())
                        Application.Run(mainForm);
                }
            }
            return 0;
        }

        private static int CreateAccount(CommandLine commandLine)
        {
            try
            {
                Console.WriteLine("Создана учетная запись " + commandLine.CreateAccount(KEContainer.Instance).Id);
                return 0;
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }
    }
}
