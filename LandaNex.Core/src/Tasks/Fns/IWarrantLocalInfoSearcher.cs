/*
 * Looks up warrant info either in the DC or organization, or in the organization alone. Both
 * lookups may return null when nothing is found.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface IWarrantLocalInfoSearcher
    {
        [CanBeNull]
        WarrantInfoData FindInDCOrOrganization([NotNull] IFns534DC dc);

        [CanBeNull]
        WarrantInfoData FindInOrganization([NotNull] IFns534DC dc);
    }
}
