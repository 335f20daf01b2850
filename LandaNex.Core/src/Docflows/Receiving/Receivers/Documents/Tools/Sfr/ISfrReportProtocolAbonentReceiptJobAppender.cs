/*
 * AppendJobIfNeeded may add a protocol abonent receipt job for an ISfrReportDC based on the
 * docflow. Unlike the bool-returning appenders, it returns nothing.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Sfr
{
    public interface ISfrReportProtocolAbonentReceiptJobAppender
    {
        void AppendJobIfNeeded([NotNull] ISfrReportDC dc, [NotNull] LandaNexDocflow docflow);
    }
}
