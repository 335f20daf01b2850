/*
 * Adds a settable, nullable Inspection to the organization provider contract.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IOrganizationInspectionSubjectsProvider : IOrganizationProvider
    {
        [CanBeNull]
        Inspection Inspection { get; set; }
    }
}
