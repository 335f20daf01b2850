/*
 * Updates the status of a stored FSS docflow from a received docflow model. Both arguments are
 * non-null, and nothing is returned.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public interface IFssStatusUpdater
    {
        void Update([NotNull] IFssDC fssDc, [NotNull] LandaNexDocflow docflow);
    }
}
