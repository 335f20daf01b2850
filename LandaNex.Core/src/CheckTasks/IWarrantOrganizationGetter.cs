/*
 * Returns an IOrganization for an IFns534DC; the result may be null, so callers must check.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public interface IWarrantOrganizationGetter
    {
        [CanBeNull] IOrganization GetOrDefaultFor([NotNull] IFns534DC dc);
    }
}
