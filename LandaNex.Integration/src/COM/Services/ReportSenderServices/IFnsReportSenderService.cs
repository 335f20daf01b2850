/*
 * Exposes to COM a runnable sender for one flow. Callers can ask whether configuration is needed,
 * launch a configurator, run it, or run it with a set of DC ids either to check or to send.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices
{
    [ComVisible(true), Guid("3DA8B007-E41E-460d-B3F3-013F3EED3A02"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFnsReportSenderService
    {
        bool NeedConfiguration();

        void RunConfigurator();

        void Run();

        void RunAndCheck([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable dcIDs);

        void RunAndSend([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable dcIDs);

        [NotNull]
        string ServiceName { get; }
    }
}
