/*
 * Contract picking the IOrganization to use for a check from an IFns534DC. The organization is
 * annotated never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public interface IDCOrganizationForCheckExtractor
    {
        [NotNull]
        IOrganization ExtractFrom([NotNull] IFns534DC dc);
    }
}
