/*
 * Contract returning FnsRecipients for the check service from an IAccount and an IDC. All of these
 * are annotated not null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public interface IWarrantCheckRecipientsRetriever
    {
        [NotNull]
        FnsRecipients GetRecipientsForCheckService([NotNull] IAccount account, [NotNull] IDC dc);
    }
}
