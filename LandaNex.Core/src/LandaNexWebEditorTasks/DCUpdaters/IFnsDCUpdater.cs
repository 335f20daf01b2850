/*
 * Same shape as IDCUpdater.Update, narrowed to IFns534ReportDC, returning a bool outcome for
 * applying the document content.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public interface IFnsDCUpdater
    {
        bool Update([NotNull] IFns534ReportDC dc, [NotNull] IDataWithSize documentContent);
    }
}
