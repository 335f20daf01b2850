/*
 * Tells whether a document circulation has been sent by comparing its status with its report
 * type's Sent value, relying on the enum order. Only Fns534 and stat report DCs are supported. Any
 * other type throws ArgumentException, and null throws ArgumentNullException.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Tools
{
    public class DCStatusDetector : IDCStatusDetector
    {
        public bool WasSent(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Fns534 is checked first, so a DC that implements both interfaces is judged by its
            // Fns534 status.
            var fns = dc as IFns534ReportDC;
            if (fns != null)
                return fns.Fns534Status >= Fns534ReportDCStatus.Sent;

            var stat = dc as IStatReportDC;
            // For stat reports Sent and every later status count as sent.
            if (stat != null)
                return stat.Status >= StatReportDCStatus.Sent;

            throw new ArgumentException("Неподдерживаемый тип ДО: '" + dc.GetType().Name + "'", nameof(dc));
        }
    }
}
