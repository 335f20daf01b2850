/*
 * Adds a settable, nullable SfrInspection to the organization provider contract.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface ISfrSubjectsProvider : IOrganizationProvider
    {
        [CanBeNull]
        SfrInspection SfrInspection { get; set; }
    }
}
