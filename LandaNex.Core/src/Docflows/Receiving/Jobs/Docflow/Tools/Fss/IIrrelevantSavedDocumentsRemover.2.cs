/*
 * Removes saved documents judged irrelevant from an FSS docflow, using the received docflow model
 * as the reference. It works by side effect.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public interface IIrrelevantSavedDocumentsRemover
    {
        void Remove([NotNull] IFssDC dc, [NotNull] LandaNexDocflow docflow);
    }
}
