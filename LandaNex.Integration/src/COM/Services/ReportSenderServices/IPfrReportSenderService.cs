/*
 * Exposes to COM a runnable sender with the same NeedConfiguration, RunConfigurator and Run
 * members as IReportSenderService, without inheriting from it. It adds a run variant that is
 * handed bunch and attachment file names.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices
{
    [ComVisible(true), Guid("D2D6013B-C555-442d-B97E-CA55931894E2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPfrReportSenderService
    {
        bool NeedConfiguration();

        void RunConfigurator();

        void Run();

        /// <param name="bunchesFilenames">Должен содержать OLE-объекты типа String</param>
        /// <param name="attachmentsFilenames">Должен содержать OLE-объекты типа String</param>
        void RunAndAddPfrBunches([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFilenames, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFilenames);

        [NotNull]
        string ServiceName { get; }
    }
}
