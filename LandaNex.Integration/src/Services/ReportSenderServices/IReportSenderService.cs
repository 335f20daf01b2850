/*
 * Base contract for report senders: a caller can ask whether configuration is needed, run the
 * configurator, and run the sender.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices
{
    // ReSharper disable TooManyMembersInInterface
    [ComVisible(false)]
    public interface IReportSenderService : IService
    // ReSharper restore TooManyMembersInInterface
    {
        bool NeedConfiguration();
        void RunConfigurator();
        void Run();
    }
}
