/*
 * Contract returning the FnsRecipients for the check service from an IFnsIonDC. The result is
 * annotated never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Ion
{
    public interface IIonRecipientsRetriever
    {
        [NotNull]
        FnsRecipients GetRecipientsForCheckService([NotNull] IFnsIonDC dc);
    }
}
