/*
 * Contract for deleting documents stored in an FSS circulation that no transaction of the received
 * docflow contains.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public interface IIrrelevantSavedDocumentsRemover
    {
        void Remove([NotNull] IFssDC dc, [NotNull] LandaNexDocflow docflow);
    }
}
