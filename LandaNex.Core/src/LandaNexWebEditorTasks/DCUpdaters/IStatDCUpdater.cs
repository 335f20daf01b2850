/*
 * Same shape as IDCUpdater.Update, narrowed to IStatReportDC, returning a bool outcome for
 * applying the document content.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public interface IStatDCUpdater
    {
        bool Update([NotNull] IStatReportDC dc, [NotNull] IDataWithSize documentContent);
    }
}
