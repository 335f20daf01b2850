/*
 * Exposes to COM the minimal runnable sender: a configuration check, a configurator launch, a
 * plain run and a service name. The flow-specific senders repeat these members instead of
 * inheriting them.
 */
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices
{
    [ComVisible(true), Guid("48695DC5-75D8-42ad-8ECB-9630E4390FC2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IReportSenderService
    {
        bool NeedConfiguration();

        void RunConfigurator();

        void Run();

        [NotNull]
        string ServiceName { get; }
    }
}
