/*
 * Resolves the FnsRecipients for the check service from an account and an IFns534ReportDC, both of
 * which are declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public interface IFns534ReportRecipientsRetriever
    {
        FnsRecipients GetRecipientsForCheckService([NotNull] IAccount account, [NotNull] IFns534ReportDC dc);
    }
}
