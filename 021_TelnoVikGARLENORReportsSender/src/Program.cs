using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;

namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// Starts the core as the integration library does (logging, reporting client, database updates,
    /// certificates and active accounts), then runs the main window; the core is disposed when the window
    /// closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new Log4netInitializer(typeof(LandaNexCore).Assembly);
            KEContainer.Instance.Get<IReportingApiClientHolder>().GetClient();
            UpdatesRunner.Run(null, false, null);
            using(var core = KEContainer.Instance.Get<IKELiteCore>())
            {
                core.UpdateCertificates();
                core.UpdateActiveAccounts();
                using(var mainForm = new MainForm())
                {
                    mainForm.Initialize(KEContainer.Instance);
                    Application.Run(mainForm);
                }
            }
        }
    }
}
