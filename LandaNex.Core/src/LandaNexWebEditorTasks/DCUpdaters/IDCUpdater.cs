/*
 * Update applies document content to an IDC and returns a bool outcome. Both arguments must be
 * non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public interface IDCUpdater
    {
        bool Update([NotNull] IDC dc, [NotNull] IDataWithSize documentContent);
    }
}
