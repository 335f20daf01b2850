/*
 * Holds a settable organization that may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IOrganizationProvider
    {
        [CanBeNull]
        IOrganization Organization { get; set; }
    }
}
