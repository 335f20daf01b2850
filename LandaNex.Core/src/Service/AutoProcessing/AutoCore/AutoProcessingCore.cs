/*
 * Starts automatic processing from a component's settings: an enabled inbox gets a folder watcher
 * after its path passes a check, and an enabled exchange gets a repeating timer that invokes the
 * log retrieval callback.
 */
using System;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoCore
{
    public class AutoProcessingCore
    {
        public void Run(string componentTitle, IAutoCoreSettings settings, bool documentsRequestAutomationForDCIsON, IAutoLoadTaskFactory autoLoadTaskFactory, Action retrieveLog)
        {
            if(settings.Inbox.Enabled)
            {
                var path = settings.Inbox.Path;
                // A failed path check returns from Run, so exchange polling is not set up either.
                if(!new AutoProcessingSettingsChecker().CheckPath(componentTitle, path, settings.Disable))
                    return;
                AutoLoadManager.CreateAndWatch(path, autoLoadTaskFactory);
            }
            if(settings.Exchange.Enabled)
            {
                // With document request automation on, no polling timer is created.
                if(documentsRequestAutomationForDCIsON)
                    return;
                var timer = new Timer
                {
                    Interval = MinutesToMilliseconds(settings.Exchange.Interval),
                };
                timer.Tick += (sender, args) => retrieveLog.Invoke();
                timer.Start();
            }
        }

        /// <summary>
        /// Example: 5 minutes gives 5 * 60 * 1000 = 300000 ms. The Windows Forms timer rejects a
        /// result below 1.
        /// </summary>
        private static int MinutesToMilliseconds(int interval)
        {
            return interval * 60 * 1000;
        }
    }
}
