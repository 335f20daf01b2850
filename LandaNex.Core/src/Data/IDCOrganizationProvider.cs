/*
 * Contract giving an IDC's organization: GetOrganization is annotated never null, while
 * FindOrganization may return null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDCOrganizationProvider
  {
    [NotNull]
    IOrganization GetOrganization([NotNull] IDC dc);

    [CanBeNull]
    IOrganization FindOrganization([NotNull] IDC dc);
  }
}
