/*
 * WasSent reports whether a non-null IDC has been sent.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Tools
{
    public interface IDCStatusDetector
    {
        bool WasSent([NotNull] IDC dc);
    }
}
