/*
 * Checks a DC against the account it is expected to belong to, returning nothing.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IDCOrganizationChecker
    {
        void Check([NotNull] IDC dc, [NotNull] IAccount accountExpected);
    }
}
