/*
 * An Fns circulation that holds a report and its protocols. Protocols can be listed, fetched by
 * id, or read as the last one. The report is read through a nullable property or through a getter
 * annotated never to return null. The circulation also carries a settable Fns534ReportDCStatus.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public interface IFnsReportDC : IFnsDC
    {
        List<IProtocol> GetProtocols();

        [NotNull]
        IProtocol GetProtocol(Guid protocolId);

        [CanBeNull]
        IProtocol LastProtocol { get; }

        [CanBeNull]
        IReport Report { get; }

        Fns534ReportDCStatus Fns534Status { get; set; }

        /// <Summary>Может содержать содержимое отчетности.<br/>В случае падений при подписании и отправке никогда не заполняется</Summary>
        [NotNull]
        IReport GetReport();
    }
}
