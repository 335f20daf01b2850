/*
 * Maps one FSS transaction type string to an FssDCStatus value, using the type alone.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public interface IFssDCStatusDetector
    {
        FssDCStatus Detect([NotNull] string transactionType);
    }
}
