/*
 * Declares report-specific operations on top of IFnsManager. The non-generic interface adds a
 * report overload of AddProviderProtocol, filename saving and inspection assignment. The generic
 * one adds creation from a report proxy and status changes typed by Fns534ReportDCStatus.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using ProviderProtocol = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ProviderProtocol;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFnsReportManager : IFnsManager
    {
        [NotNull]
        ProviderProtocol AddProviderProtocol([NotNull] IFnsReportDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime creationTime);

        void SaveFileName(IReport report, string fileName);

        LandaNexFnsDocument SaveFileName(IReport report);

        /// <summary>
        /// Takes only the DC, whereas the IFnsManager overloads of AssignInspections are given the
        /// inspection codes.
        /// </summary>
        void AssignInspections([NotNull] IFnsReportDC dc);
    }

    public interface IFnsReportManager<TDC> : IFnsManager<TDC>, IFnsReportManager where TDC : IDC, IFnsReportDC
    {
        TDC Create(System.Guid dcId, IDocumentProxy reportProxy, System.DateTime creationTime);

        void ChangeStatus([NotNull] IFnsReportDC dc, Fns534ReportDCStatus status);
    }
}
